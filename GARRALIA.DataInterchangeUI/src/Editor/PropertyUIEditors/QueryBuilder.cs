/*
 * Lets the user edit a query in a rich text box, with insert menus, a tree of insertable names,
 * syntax colouring, error hints and an auto-complete popup. The constructor normalizes the
 * starting query and, for display, drops any leading "SELECT * FROM". It then formats and colours
 * the text and builds the tree from the current tables and the transfer definition's export
 * databases. Every text change calls HightlightSyntax, which also validates through QueryHelper
 * and stores the errors that the hover timer later shows in the error panel. Query rebuilds the
 * full text and normalizes it, and closing asks for confirmation when the result differs from the
 * start, unless OK or Cancel was pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using System.Security.AccessControl;
using WeifenLuo.WinFormsUI.Docking;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors
{
    public partial class QueryBuilder : FormInheritableUtils
    {
        /// <summary>
        /// Words coloured blue and bold by HightlightSyntax and offered by auto-complete when the
        /// typed word is not inside a bracket delimiter; filled in the constructor.
        /// </summary>
        List<String> KEYWORDS = new List<string>();
        /// <summary>
        /// Coloured gray by HightlightSyntax; auto-complete offers only the entries longer than one
        /// character.
        /// </summary>
        List<String> OPERATORS = new List<string>();
        /// <summary>
        /// FormatQuery puts each of these words on its own line.
        /// </summary>
        List<String> LINE_BREAK_WORDS = new List<string>();

        /// <summary>
        /// Chooses the layout and prefix handling: Table queries get "SELECT * FROM " added back in
        /// UnNormalizedQuery, and Secondary queries hide the prefix label, the database nodes and
        /// the bracket auto-complete.
        /// </summary>
        QueryClass _type;
        QueryHelper _queryHelper;
        List<ITable> _currentTables;
        /// <summary>
        /// Result of the last ValidateQuery call made in HightlightSyntax; positions count from the
        /// start of UnNormalizedQuery, so for Table queries they include the prefix.
        /// </summary>
        List<QueryHelper.QueryError> _errors;
        /// <summary>
        /// Started by mouse movement over the text box; each tick shows the errors under the mouse
        /// once and stops the timer.
        /// </summary>
        System.Windows.Forms.Timer _showErrorsHoverTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Cleared by the OK and Cancel buttons so that QueryBuilder_FormClosing does not ask about
        /// losing changes for those two ways of closing.
        /// </summary>
        bool _promptCancel = true;
        /// <summary>
        /// Screen rectangle around the error text last shown; the error panel is hidden as soon as
        /// the mouse leaves it.
        /// </summary>
        Rectangle _keepShowingErrorRectangle;
        /// <summary>
        /// Last mouse position in text box client coordinates, so the hover timer is only restarted
        /// when the mouse really moves.
        /// </summary>
        Point _showErrorsHoverPoint;

        /// <summary>
        /// Normalized starting query, still carrying its prefix, which Changed compares with Query.
        /// </summary>
        readonly string _startQuery;

        /// <summary>
        /// Client position of the last right click in the text box; Point.Empty means none, and
        /// inserts then go at the caret.
        /// </summary>
        Point _rightClickPosition = Point.Empty;

        /// <summary>
        /// InitializeComponent must run first because every later step uses the designer-created
        /// controls.
        /// </summary>
        public QueryBuilder(QueryClass type, string startQuery, QueryHelper queryHelper, List<ITable> currentTables)
        {
            InitializeComponent();

            // Add the KeyPress handler to the unintellisense menu
            _unintellisenseMenuStrip.KeyPress += new KeyPressEventHandler(_queryTextBox_KeyPress);

			// Load the UI state
			var _autoComplete = UiState.GetStateItem(this, "AutoComplete");
			// The designer default (checked) is only replaced when a saved value exists for this
			// form.
			if (!String.IsNullOrEmpty(_autoComplete))
			{
				bool _parsedAutoComplete;
				UiState.Parse(_autoComplete, out _parsedAutoComplete);
				_autoCompleteToolStripMenuItem.Checked = _parsedAutoComplete;
			}


            // "OR" is not listed here, so it is neither coloured nor offered by auto-complete.
            KEYWORDS.AddRange(new string[] { "WHERE", "AND", "CURRENT_POSITION", "FEET_OF", "METERS_OF" });
            OPERATORS.AddRange(new string[] { "=", ">", "<", ">=", "<=", "!=", "<>", "WITHIN", "WITHIN_AOI", "OVERLAPS_AOI", "NEAREST", "NEAREST_WITHIN" });
            LINE_BREAK_WORDS.AddRange(new string[] { "WHERE", "AND" });

            // Together with EnableAutoDragDrop and AllowDrop these let tree nodes be dragged into
            // the text.
            _queryTextBox.DragEnter += new DragEventHandler(_queryTextBox_DragEnter);
            _queryTextBox.DragDrop += new DragEventHandler(_queryTextBox_DragDrop);

            _queryTextBox.EnableAutoDragDrop = true;
            _queryTextBox.AllowDrop = true;

            // Default result, so every close other than the OK button reports Cancel to the
            // caller.
            DialogResult = DialogResult.Cancel;

            this._type = type;
            this._currentTables = currentTables;
            this._queryHelper = queryHelper;   
            
            _errorPanel.Visible = false;

            // The tick fires 500 ms after the timer is started by a mouse move.
            _showErrorsHoverTimer.Tick += new EventHandler(_showErrorsTimer_Tick);
            _showErrorsHoverTimer.Interval = 500;


            // Example: "SELECT *  FROM\n[*.T]" becomes "SELECT * FROM [*.T]".
            startQuery = NormalizeQuerySpaces(startQuery);

            // Kept before the prefix is removed, so it compares like for like with Query, which
            // adds the prefix back for Table queries.
            this._startQuery = startQuery;


            // The prefix is matched ignoring case and removed because the bold label already shows
            // it; "select * from [*.T] WHERE x" leaves "[*.T] WHERE x".
            if (startQuery.StartsWith("SELECT * FROM", StringComparison.CurrentCultureIgnoreCase))
            {
                startQuery = startQuery.Substring("SELECT * FROM".Length).Trim();
            }

            // Setting Text raises TextChanged and highlights once; FormatQuery changes the text
            // again, so HightlightSyntax runs afterwards on the final layout.
            _queryTextBox.Text = startQuery;
            FormatQuery();
            HightlightSyntax();

            // With no current tables the tree stays empty, including the database nodes.
            if (currentTables != null && currentTables.Count > 0)
            {
                // Header node shown with image index 1 and, when selected, index 12; it is a plain
                // TreeNode, so double-clicking it inserts nothing.
                TreeNode currentTableParentNode = new TreeNode("Current Table", 1, 12);

                // Only names shared by all current tables are offered, each inserted in braces.
                List<string> commonAttributeNames = _queryHelper.FindCommonAttributeNames(currentTables);

                // Stays true only if no current table is nonspatial; only then is {$$Feature}
                // offered.
                bool allTables = true;
				foreach(ITable t in currentTables)
				{
					if(t.Type == GeoDb.GeoDbTableType.Nonspatial)
					{
						allTables = false;
						break;
					}
				}

                if (allTables)
                {
                    currentTableParentNode.Nodes.Add(new InsertTextTreeNode("$$Feature", "{$$Feature}", 2));
                }

                foreach(string parentAttrName in commonAttributeNames)
                {
                    // Example: attribute "Attr" is shown as "Attr" and inserts "{Attr}".
                    currentTableParentNode.Nodes.Add(new InsertTextTreeNode(parentAttrName, "{" + parentAttrName + "}", 2));
                }

                _databaseTreeView.Nodes.Add(currentTableParentNode);

                // Don't show database node if this is a secondary query
                if (_type != QueryClass.Secondary)
                {
                    // Get the cp database if all tables are in the same cp database
                    bool isSameDatabase = QueryHelper.AllTablesInSameDatabase(currentTables);
                    // Stays null unless every current table is in one database; tables of that
                    // database then use "*" in place of their database name.
                    string cpDatabase = null;
                    if (isSameDatabase)
                    {
                        cpDatabase = currentTables[0].Database.CPName;
                    }

                    // Keyed by lower-case name, so databases whose names differ only in case share
                    // one node, and the nodes come out in key order.
                    SortedList<string, TreeNode> databases = new SortedList<string, TreeNode>();

                    foreach (Database database in _queryHelper.TransferDef.ExportDatabases)
                    {
                        if (!databases.ContainsKey(database.CPName.ToLower()))
                        {
                            databases.Add(database.CPName.ToLower(), new TreeNode(database.CPName, 0, 0));
                        }

                        TreeNode databaseToAddTo = databases[database.CPName.ToLower()];

                        foreach (ITable table in database.ExportTables)
                        {
                            // Example: with cpDatabase "NODE", table ROADS of NODE inserts
                            // "[*.ROADS]", and ROADS of database OTHER inserts "[OTHER.ROADS]"; a
                            // null cpDatabase never matches, so the real name is used.
                            InsertTextTreeNode tableNode = new InsertTextTreeNode(
                                table.CPName,
                                "[" + (database.CPName.Equals(cpDatabase, StringComparison.CurrentCultureIgnoreCase) ? "*" : database.CPName) + "." + table.CPName + "]",
                                1);

                            databaseToAddTo.Nodes.Add(tableNode);

                            foreach (IAttribute attribute in table.ExportAttributes)
                            {
                                // Built from the table text by trimming its closing bracket:
                                // "[*.ROADS]" gives "[*.ROADS.WIDTH]" for attribute WIDTH.
                                tableNode.Nodes.Add(new InsertTextTreeNode(
                                    attribute.CPName,
                                    tableNode.InsertText.TrimEnd(']') + "." + attribute.CPName + "]",
                                    2));
                            }

                            // Add the feature
                            if (table.Type != GeoDb.GeoDbTableType.Nonspatial)
                            {
                                // Only spatial tables get a $$Feature child.
                                tableNode.Nodes.Add(new InsertTextTreeNode(
                                        "$$Feature",
                                        "[" + (database.CPName.Equals(cpDatabase, StringComparison.CurrentCultureIgnoreCase) ? "*" : database.CPName) + "." + table.CPName + ".$$Feature]",
                                        2));
                            }
                        }
                    }

                    // Add the sorted tree nodes for the databases
                    foreach (TreeNode databaseToAdd in databases.Values)
                    {
                        // Database nodes are added after the Current Table node, in the sorted key
                        // order.
                        _databaseTreeView.Nodes.Add(databaseToAdd);
                    }
                }
            }

            // Secondary hides the standard Insert and Templates menus and Table hides the logical
            // Insert menu; any other type keeps both Insert menus.
            switch (_type)
            {
                case QueryClass.Secondary:
                    _selectPrefixLabel.Visible = false;
                    // Stretches the box to the left edge while keeping its right edge: with the
                    // designer's Left 136 and Width 470 it becomes Left 5 and Width 601, still
                    // ending at 606.
                    _queryTextBox.Width += _queryTextBox.Left - 5;
                    _queryTextBox.Left = 5;
                    templatesToolStripMenuItem.Visible = false;
                    _standardInsertToolStripMenuItem.Visible = false;
                    break;
                case QueryClass.Table:
                    _logicalInsertToolStripMenuItem.Visible = false;
                    break;
            }

            // Puts the caret after the last character.
            _queryTextBox.SelectionStart = _queryTextBox.Text.Length;
        }

        public bool Changed
        {
            // True when the normalized current query differs from the normalized start, so changes
            // of spacing or line breaks alone do not count.
            get { return _startQuery != this.Query; }
        }

        private void richTextBox1_TextChanged(object sender, EventArgs e)
        {
            // Runs after every change, including the programmatic Text assignments made by the
            // insert handlers, so colours and errors always match the text.
            HightlightSyntax();
        }

        /// <summary>
        /// Trims, turns newlines and tabs into spaces, then collapses runs of two or more
        /// whitespace characters into one space; "A\n\tB" becomes "A  B" and then "A B".
        /// </summary>
        string NormalizeQuerySpaces(string query)
        {
            query = query.Trim();
            query = query.Replace('\n', ' ').Replace('\t', ' ');
            query = Regex.Replace(query, @"\s{2,}", " ");

            return query;
        }

        /// <summary>
        /// A word is only broken when it has a space on each side, and the match is case-sensitive;
        /// "[*.T] WHERE a AND b" becomes "[*.T] \nWHERE \na \nAND \nb".
        /// </summary>
        void FormatQuery()
        {
            _queryTextBox.Text = NormalizeQuerySpaces(_queryTextBox.Text);

            foreach (string word in LINE_BREAK_WORDS)
            {
                _queryTextBox.Text = _queryTextBox.Text.Replace(" " + word + " ", " \n" + word + " \n");
            }
        }

        /// <summary>
        /// Saves the selection, resets all text to black regular Courier New 10, colours keywords,
        /// operators and quoted strings, shades error spans pink, and then restores the selection,
        /// with painting locked the whole time.
        /// </summary>
        void HightlightSyntax()
        {
            int selectionStart = _queryTextBox.SelectionStart;
            int selectionLength = _queryTextBox.SelectionLength;
            // Locks painting of the box so the many select-and-colour steps do not flicker; the
            // matching unlock with IntPtr.Zero comes at the end.
            LockWindowUpdate(_queryTextBox.Handle);

            _queryTextBox.SelectAll();
            _queryTextBox.SelectionColor = Color.Black;
            _queryTextBox.SelectionFont = new Font("Courier New", 10, FontStyle.Regular);
            _queryTextBox.SelectionBackColor = Color.Transparent;

            int pos = 0;
            foreach (string word in KEYWORDS)
            {
                // Starting at minus the word length makes the first search begin at 0. Each Find
                // selects its match, the word plus its trailing space, so the colour lines below
                // apply to it, and the next search starts at the match position plus the word
                // length.
                pos = -word.Length;
                while ((pos = _queryTextBox.Find(word + " ", pos + word.Length, RichTextBoxFinds.WholeWord)) != -1 && pos + word.Length < _queryTextBox.TextLength)
                {
                    _queryTextBox.SelectionColor = Color.Blue;
                    _queryTextBox.SelectionFont = new Font("Courier New", 10, FontStyle.Bold);
                }
            }

            foreach (string word in OPERATORS)
            {
                pos = -word.Length;
                while ((pos = _queryTextBox.Find(word + " ", pos + word.Length, RichTextBoxFinds.WholeWord)) != -1 && pos + word.Length < _queryTextBox.TextLength)
                {
                    _queryTextBox.SelectionColor = Color.Gray;
                    _queryTextBox.SelectionFont = new Font("Courier New", 10, FontStyle.Bold);
                }
            }

            // With pos at -1 the first search starts at 0; each later search starts one character
            // after the last quote found.
            pos = -1;
            List<int> qMarkList = new List<int>();
            // Records every double-quote position; the Contains check ends the loop if Find
            // returns a position already recorded.
            while ((pos = _queryTextBox.Find("\"", pos + 1, RichTextBoxFinds.None)) != -1 && !qMarkList.Contains(pos))
            {
                qMarkList.Add(pos);
            }

            // Pairs consecutive quotes; quotes at 40 and 43 colour characters 40 to 43 red. A
            // final unpaired quote is left uncoloured.
            for (int i = 0; i < qMarkList.Count; i += 2)
            {
                int start = qMarkList[i];
                if (i != qMarkList.Count - 1)
                {
                    int length = qMarkList[i + 1] - start;
                    _queryTextBox.SelectionStart = start;
                    _queryTextBox.SelectionLength = length + 1;
                    _queryTextBox.SelectionColor = Color.Red;
                }
            }


            // Validates the full query, with its prefix for Table queries, and keeps the errors
            // for the hover display.
            _errors = _queryHelper.ValidateQuery(UnNormalizedQuery, _currentTables, _type);
            foreach (QueryHelper.QueryError error in _errors)
            {
                int start;
                if (_type == QueryClass.Table)
                {
                    // Error positions include the 14-character prefix, so it is subtracted:
                    // position 20 marks box index 6. An error inside the prefix would give a
                    // negative start, which is clamped to 0.
                    start = error.Position - "SELECT * FROM ".Length;
                }
                else
                {
                    start = error.Position;
                }
                if (start < 0)
                {
                    start = 0;
                }

                _queryTextBox.SelectionStart = start;
                _queryTextBox.SelectionLength = error.Length;
                _queryTextBox.SelectionBackColor = Color.Pink;
            }


            // Find and the colouring moved the selection, so the user's caret and selection are
            // put back before painting resumes.
            _queryTextBox.SelectionStart = selectionStart;
            _queryTextBox.SelectionLength = selectionLength;
            _queryTextBox.Refresh();
            LockWindowUpdate(IntPtr.Zero);
        }

        /// <summary>
        /// The box text with its line breaks kept; for Table queries the "SELECT * FROM " prefix
        /// shown by the label is added back.
        /// </summary>
        public string UnNormalizedQuery
        {
            get
            {
                switch (_type)
                {
                    case QueryClass.Table:
                        return "SELECT * FROM " + _queryTextBox.Text;
                    default:
                        return _queryTextBox.Text;
                }
            }
        }

        public string Query
        {
            // The text that callers get back and that Changed compares with _startQuery.
            get { return NormalizeQuerySpaces(this.UnNormalizedQuery); }
        }

        /// <summary>
        /// Shared by every keyword, operator and delimiter menu item. It inserts a space and the
        /// item's text, then puts the caret after it: with the caret at 5, "AND" inserts " AND" and
        /// moves the caret to 9.
        /// </summary>
        private void _insertLabelClick(object sender, EventArgs e)
        {
            // After a right click the item goes where the mouse was clicked, not at the caret.
            if (_rightClickPosition != Point.Empty)
            {
                _queryTextBox.SelectionStart = _queryTextBox.GetCharIndexFromPosition(_rightClickPosition);
            }

            int selectionStart = _queryTextBox.SelectionStart;
            _queryTextBox.Text = _queryTextBox.Text.Insert(selectionStart, " " + ((ToolStripMenuItem)sender).Text);
            _queryTextBox.SelectionStart = selectionStart + ((ToolStripMenuItem)sender).Text.Length + 1;
        }

        /// <summary>
        /// Only InsertTextTreeNode nodes insert anything; as with menu items, a leading space is
        /// added and the caret moves past the inserted text.
        /// </summary>
        private void _databaseTreeView_DoubleClick(object sender, EventArgs e)
        {
            if (_databaseTreeView.SelectedNode == null)
            {
                return;
            }

            if (_databaseTreeView.SelectedNode is InsertTextTreeNode)
            {
                int selectionStart = _queryTextBox.SelectionStart;
                _queryTextBox.Text = _queryTextBox.Text.Insert(selectionStart, " " + ((InsertTextTreeNode)(_databaseTreeView.SelectedNode)).InsertText);
                _queryTextBox.SelectionStart = selectionStart + ((InsertTextTreeNode)(_databaseTreeView.SelectedNode)).InsertText.Length + 1;
            }
        }

        /// <summary>
        /// Only InsertTextTreeNode nodes can be dragged; the drag carries their insert text as a
        /// string.
        /// </summary>
        private void _databaseTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Item is InsertTextTreeNode)
            {
                DoDragDrop(((InsertTextTreeNode)e.Item).InsertText, DragDropEffects.Copy);
            }
        }

        private void _queryTextBox_DragDrop(object sender, DragEventArgs e)
        {
            // Inserts the dragged text, with a leading space, at the character nearest the drop
            // point, which arrives in screen coordinates and is converted to the box's client
            // coordinates.
            if (e.Data.GetDataPresent(typeof(string)) && e.Effect == DragDropEffects.Copy)
            {
                int selectionStart = _queryTextBox.GetCharIndexFromPosition(_queryTextBox.PointToClient(new Point(e.X, e.Y)));
                _queryTextBox.Text = _queryTextBox.Text.Insert(selectionStart, " " + (string)e.Data.GetData(typeof(string)));
            }
        }

        private void _queryTextBox_DragEnter(object sender, DragEventArgs e)
        {
            // Only string data is offered Copy; anything else is refused, and DragDrop also checks
            // for Copy.
            if (e.Data.GetDataPresent(typeof(string)))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Win32 call that stops a window from repainting; passing IntPtr.Zero unlocks it.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool LockWindowUpdate(IntPtr hWndLock);

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            // Skips the unsaved-changes prompt; the result is already Cancel.
            _promptCancel = false;
            Close();
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            // Skips the prompt in QueryBuilder_FormClosing and reports OK to the caller.
            _promptCancel = false;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void _queryTextBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Remembered for _insertLabelClick, so items chosen from the context menu are
                // inserted at the clicked spot.
                _rightClickPosition = e.Location;
            }

            // Any click in the box hides the error hint.
            _errorPanel.Visible = false;
        }

        private void insertToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opening the main Insert menu clears the right-click position, so its items insert at
            // the caret.
            _rightClickPosition = Point.Empty;
        }

        private void _queryTextBox_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Auto-complete. It finds the word being typed, builds the possible completions, and shows
        /// them in a popup below the caret. Each item's Tag holds only the rest of the completion,
        /// which _addUnintellisenseItem inserts. The handler is also attached to the popup, so
        /// typing continues to work while the popup has focus.
        /// </summary>
        private void _queryTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!_autoCompleteToolStripMenuItem.Checked)
            {
                // With Auto-Complete unchecked no popup is built or closed.
                return;
            }

            try
            {
                // Clear all the items in the unintellisense menu and resuse it
                _unintellisenseMenuStrip.Items.Clear();

                // The popup is detached and closed before rebuilding; it is attached and shown
                // again only when choices are found.
                _queryTextBox.ContextMenuStrip = null;
                // Hide the unintellisenseMenuStrip if it is open by calling Close()
                _unintellisenseMenuStrip.Close();

                List<ToolStripMenuItem> choices = new List<ToolStripMenuItem>();

                switch (e.KeyChar)
                {
                    // Space and the closing delimiters end a word, so the popup stays closed.
                    case (char)32: // Space
                        // Hide the unintellisenseMenuStrip and return, all unintellisense options for a word have changed
                        return;
                    case ']':
                        return;
                    case '|':
                        return;
                    case '}':
                        return;
                }

                string text = "";
                int lowerBound;
                // On backspace, the text box has not removed the character yet. The scan starts
                // two before the caret, skipping that character, and uses the current text. For other keys, the character is
                // inserted into a copy of the text, so the scan sees what the user is about to
                // have.
                if (e.KeyChar == (char)8)
                {
                    // Backspace
                    text = _queryTextBox.Text;
                    // Example: "[*.RO" with the caret at 5 gives lowerBound 3, the 'R', so the 'O'
                    // about to be erased is left out.
                    lowerBound = _queryTextBox.SelectionStart - 2;
                }
                else
                {
                    // Example: typing 'O' into "[*.R" with the caret at 4 scans "[*.RO" from index
                    // 4, the new character.
                    text = _queryTextBox.Text.Insert(_queryTextBox.SelectionStart, e.KeyChar.ToString());
                    lowerBound = _queryTextBox.SelectionStart;
                }

                // The upper bound is the current cursor position.  Add one because the current character has been entered but
                // hasn't shown up in _queryTextBox.Text yet.
                int upperBound = lowerBound;
                // Set when the word begins with '[' or '{'; the completions then come from tables
                // and attributes instead of keywords.
                bool attributeDelimiter = false;
                bool spaceEncountered = false;

                // The string, s, is build from going backwards from the current cursor position to find where the current word begins
                for (int i = lowerBound; i >= 0; i--)
                {
                    // A space, ']' or '}' makes the word start just after it, while '[' or '{' is
                    // kept as the word's first character. Example: typing 'E' at index 8 in "[*.T]
                    // WH" scans back to the space at 5, so the word is "WHE" from index 6.
                    switch (text[i])
                    {
                        case (char)32: // Space
                        case ']':
                        case '}':
                            spaceEncountered = true;
                            lowerBound = i + 1;
                            break;
                        case '[':
                        case '{':
                            lowerBound = i;
                            attributeDelimiter = true;
                            spaceEncountered = true;
                            break;
                        case '\\':
                            break;
                        case '|':
                            break;
                    }

                    if (spaceEncountered)
                    {
                        break;
                    }
                }

                // If the caret is at index 0 or 1 on backspace, lowerBound becomes negative and the bounds
                // are negative. Indexing text would then throw, so this case returns with no
                // suggestions.
                if (lowerBound < 0 || upperBound < 0)
                {
                    return;
                }

                // Takes the word from lowerBound up to and including the character at upperBound.
                string s = text.Substring(lowerBound, upperBound + 1 - lowerBound);
                if (s.Length == 0)
                {
                    // An empty word would match every keyword, so no popup is shown.
                    return;
                }

                // ToolStripMenuItem and the Tag is the text that replaces s
                if (!attributeDelimiter)
                {
                    foreach (string keyword in KEYWORDS)
                    {
                        // Matched ignoring case; Tag keeps only the missing part, so "WHE" offers
                        // "WHERE" with Tag "RE".
                        if (keyword.StartsWith(s, StringComparison.CurrentCultureIgnoreCase))
                        {
                            ToolStripMenuItem choice = new ToolStripMenuItem(keyword);
                            choice.Tag = keyword.Substring(s.Length);
                            choices.Add(choice);
                        }
                    }

                    foreach (string operatr in OPERATORS)
                    {
                        // One-character operators are never offered; "<" offers "<=" and "<>", and
                        // ">" offers ">=".
                        if (operatr.Length > 1 && operatr.StartsWith(s, StringComparison.CurrentCultureIgnoreCase))
                        {
                            ToolStripMenuItem choice = new ToolStripMenuItem(operatr);
                            choice.Tag = operatr.Substring(s.Length);
                            choices.Add(choice);
                        }
                    }
                }
                else
                {
                    // The first character is the delimiter that set attributeDelimiter.
                    switch (s[0])
                    {
                        case '{':
                            List<String> commonAttrNames = _queryHelper.FindCommonAttributeNames(_currentTables);
                            foreach (string attrNameRelativeToTable in commonAttrNames)
                            {
                                // This match is case-sensitive. "{At" compares "At" with each
                                // name, and the Tag drops those two characters.
                                if (attrNameRelativeToTable.StartsWith(s.Substring(1)))
                                {
                                    ToolStripMenuItem child = new ToolStripMenuItem(attrNameRelativeToTable);
                                    child.Tag = attrNameRelativeToTable.Substring(s.Length - 1);
                                    choices.Add(child);
                                }
                            }
                            break;
                        case '[':
                            if (_type == QueryClass.Secondary)
                            {
                                // Don't give choices for secondary queries
                                return;
                            }

                            // A dot after the database part means a table name, and perhaps an
                            // attribute, is being typed.
                            if (s.IndexOf('.') > 0)
                            {
                                // Example: "[*.ROADS.WI" gives database "*" and "ROADS.WI", which
                                // the next split turns into table "ROADS" and attribute "WI".
                                string databaseCPName = s.Substring(1, s.IndexOf('.') - 1);
                                string tableAndAttributeCPNames = s.Substring(s.IndexOf('.') + 1);

                                if (tableAndAttributeCPNames.IndexOf('.') > 0)
                                {
                                    // This IF enters when there is a '.' after the table cpname
                                    // e.g.[*.Table.|
                                    string tableCPName = tableAndAttributeCPNames.Substring(0, tableAndAttributeCPNames.IndexOf('.'));
                                    string attributeCPName = tableAndAttributeCPNames.Substring(tableAndAttributeCPNames.IndexOf('.') + 1);

                                    if (databaseCPName == "*")
                                    {
                                        // This IF enters when the database cpname is just a wildcard '*'
                                        // e.g. [*.Table.|
                                        List<ITable> tables = _queryHelper.FindTables("*." + tableCPName, _currentTables);
                                        List<String> tableAttributeCPNames = _queryHelper.FindCommonAttributeNames(tables);

                                        foreach (string tableAttributeCPName in tableAttributeCPNames)
                                        {
                                            if (tableAttributeCPName.StartsWith(attributeCPName, StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                ToolStripMenuItem item = new ToolStripMenuItem(tableAttributeCPName);
                                                item.Tag = tableAttributeCPName.Substring(attributeCPName.Length);
                                                choices.Add(item);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // This ELSE is entered when the database cpname isn't just a wildcard '*'
                                        // e.g. [NODE.Table.|
                                        IDatabaseCollection possibleDatabases = _queryHelper.TransferDef.ExportDatabases.Find(databaseCPName);
                                        foreach (Database database in possibleDatabases)
                                        {
                                            foreach (ITable table in database.ExportTables.Find(tableCPName))
                                            {
                                                foreach (IAttribute attribute in table.ExportAttributes)
                                                {
                                                    if (attribute.CPName.StartsWith(attributeCPName, StringComparison.CurrentCultureIgnoreCase))
                                                    {
                                                        ToolStripMenuItem item = new ToolStripMenuItem(attribute.CPName);
                                                        item.Tag = attribute.CPName.Substring(attributeCPName.Length);
                                                        choices.Add(item);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // This ELSE enters when there is either a '[' or a '[*.' preceeding the current cursor position
                                    // e.g. [* or [NODE
                                    if (databaseCPName == "*")
                                    {
                                        // This IF enters when the current cursor position is preceded by '[*.' e.g. [*.
                                        List<string> relativeTableCPNames = _queryHelper.FindRelativeTableNames(_currentTables);
                                        foreach (string relativeTableCPName in relativeTableCPNames)
                                        {
                                            if (relativeTableCPName.StartsWith("*"))
                                            {
                                                // Only relative names beginning with "*" are used,
                                                // compared after their first dot: "*.ROADS" with
                                                // "RO" typed offers "ROADS" with Tag "ADS".
                                                if (relativeTableCPName.Substring(relativeTableCPName.IndexOf('.') + 1).StartsWith(tableAndAttributeCPNames, StringComparison.CurrentCultureIgnoreCase))
                                                {
                                                    ToolStripMenuItem item = new ToolStripMenuItem(relativeTableCPName.Substring(relativeTableCPName.IndexOf('.') + 1));
                                                    item.Tag = relativeTableCPName.Substring(relativeTableCPName.IndexOf('.') + 1).Substring(tableAndAttributeCPNames.Length);
                                                    choices.Add(item);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // This ELSE enters when the current cursor position is preceded by '[' e.g. [NODE.
                                        IDatabaseCollection possibleDatabases = _queryHelper.TransferDef.ExportDatabases.Find(databaseCPName);
                                        foreach (Database database in possibleDatabases)
                                        {
                                            foreach (ITable table in database.ExportTables)
                                            {
                                                // Offers the tables of the named database whose
                                                // names start with the typed part, ignoring case.
                                                if (table.CPName.StartsWith(tableAndAttributeCPNames, StringComparison.CurrentCultureIgnoreCase))
                                                {
                                                    ToolStripMenuItem item = new ToolStripMenuItem(table.CPName);
                                                    item.Tag = table.CPName.Substring(tableAndAttributeCPNames.Length);
                                                    choices.Add(item);
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                            else
                            {
                                // This ELSE is entered when the cursor is just after [ by itself with no characters
                                if (s.Length == 1)
                                {
                                    // Only a bare "[" is offered the wildcard.
                                    ToolStripMenuItem item = new ToolStripMenuItem("*");
                                    item.Tag = "*";
                                    choices.Add(item);
                                }

                                IDatabaseCollection databases = _queryHelper.TransferDef.ExportDatabases;
                                foreach (Database database in databases)
                                {
                                    // Every database name starts with the empty string, so after a
                                    // bare "[" all databases are listed; "[NO" offers "NODE" with
                                    // Tag "DE".
                                    if (database.CPName.StartsWith(s.Substring(1), StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        ToolStripMenuItem item = new ToolStripMenuItem(database.CPName);
                                        item.Tag = database.CPName.Substring(s.Length - 1);
                                        choices.Add(item);
                                    }
                                }
                            }
                            break;
                        default:
                            return;
                    }
                }

                if (choices.Count > 0)
                {
                    foreach (ToolStripItem choice in choices)
                    {
                        _unintellisenseMenuStrip.Items.Add(choice);
                        choice.Click += new EventHandler(_addUnintellisenseItem);
                    }

                    // Screen position of the caret, used to place the popup just below the current
                    // line.
                    Point pos = _queryTextBox.PointToScreen(_queryTextBox.GetPositionFromCharIndex(_queryTextBox.SelectionStart));

                    _queryTextBox.ContextMenuStrip = _unintellisenseMenuStrip;

                    // The popup does not auto-close, so it stays open while typing goes on; it is
                    // shown first and then moved 15 pixels below the caret.
                    _unintellisenseMenuStrip.Show();
                    _unintellisenseMenuStrip.Top = pos.Y + 15;
                    _unintellisenseMenuStrip.Left = pos.X;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Error with unintellisense", ex);
            }
        }

        private void _queryTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the form, so QueryBuilder_FormClosing may still ask about losing
            // changes.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }

            // Arrow and Return keys steer the popup only while it is open and has items; otherwise
            // they act on the text as usual.
            if (_unintellisenseMenuStrip.Visible && _unintellisenseMenuStrip.Items.Count > 0)
            {
                switch (e.KeyCode)
                {
                    case Keys.Down:
                        bool changed = false;
                        // Scanning from the end means the item selected at i + 1 has already been
                        // passed, so the selection moves exactly one step. With nothing selected,
                        // or the last item selected, the first item is selected.
                        for (int i = _unintellisenseMenuStrip.Items.Count - 1; i >= 0; i--)
                        {
                            if (_unintellisenseMenuStrip.Items[i].Selected)
                            {
                                if (i < _unintellisenseMenuStrip.Items.Count - 1)
                                {
                                    _unintellisenseMenuStrip.Items[i + 1].Select();
                                    changed = true;
                                }
                            }
                        }
                        if (!changed)
                        {
                            _unintellisenseMenuStrip.Items[0].Select();
                        }
                        break;
                    case Keys.Up:
                        // Scanning forward means the item selected at i - 1 has already been
                        // passed. Moving up from the first item closes the popup.
                        for (int i = 0; i < _unintellisenseMenuStrip.Items.Count; i++)
                        {
                            if (_unintellisenseMenuStrip.Items[i].Selected)
                            {
                                if (i == 0)
                                {
                                    _queryTextBox.ContextMenuStrip = null;
                                    _unintellisenseMenuStrip.Close();
                                }
                                else
                                {
                                    _unintellisenseMenuStrip.Items[i - 1].Select();
                                }
                            }
                        }
                        break;
                    case Keys.Left:
                    case Keys.Right:
                        // Moving the caret sideways leaves the word, so the popup is closed.
                        _queryTextBox.ContextMenuStrip = null;
                        _unintellisenseMenuStrip.Close();
                        break;
                    case Keys.Return:
                        foreach (ToolStripItem item in _unintellisenseMenuStrip.Items)
                        {
                            if (item.Selected)
                            {
                                _addUnintellisenseItem(item, null);
                                // Marks the key handled after inserting the selected completion.
                                e.Handled = true;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Inserts the item's Tag at the caret and moves the caret past it: "[*.RO" with the caret
        /// at 5 and Tag "ADS" becomes "[*.ROADS" with the caret at 8. The popup is not closed here.
        /// </summary>
        private void _addUnintellisenseItem(object sender, EventArgs e)
        {
            int selectionStart = _queryTextBox.SelectionStart;
            _queryTextBox.Text = _queryTextBox.Text.Insert(selectionStart, (string)((ToolStripItem)sender).Tag);
            _queryTextBox.SelectionStart = selectionStart + ((string)((ToolStripItem)sender).Tag).Length;
        }

        private void QueryBuilder_KeyDown(object sender, KeyEventArgs e)
        {
            // Wired to the form, the tree and both buttons, so Escape closes the dialog from any
            // of them.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void _showErrorsTimer_Tick(object sender, EventArgs e)
        {
            _showQueryErrors();
            // Stopped after one display; the next mouse move starts it again.
            _showErrorsHoverTimer.Stop();
        }

        /// <summary>
        /// Finds every stored error whose span includes the character under the mouse, both ends
        /// inclusive, joins their messages and shows them in a panel below the span. The box index
        /// gets the prefix length added, so it can be compared with error positions: box index 6 in
        /// a Table query is 20, inside an error at 18 of length 5.
        /// </summary>
        private void _showQueryErrors()
        {
            Point mousePosition = Control.MousePosition;
            int index = _queryTextBox.GetCharIndexFromPosition(_queryTextBox.PointToClient(mousePosition));
            int startPropCorrection = _type == QueryClass.Table ? "SELECT * FROM ".Length : 0;
            index += startPropCorrection;
            int startIndex = int.MaxValue;
            int endIndex = 0;

            string errorText = "";

            foreach (QueryHelper.QueryError error in _errors)
            {
                int start = error.Position;
                if (start < 0)
                {
                    start = 0;
                }

                if (start <= index && index <= start + error.Length)
                {
                    errorText += error.Error + "\n";
                    if (start < startIndex)
                    {
                        startIndex = start;
                    }
                    if (start + error.Length > endIndex)
                    {
                        endIndex = start + error.Length;
                    }
                }
            }

            if (string.IsNullOrEmpty(errorText))
            {
                return;
            }

            // Converts back to box indices; the end is clamped to the last character.
            Point firstPos = _queryTextBox.PointToScreen(_queryTextBox.GetPositionFromCharIndex(startIndex - startPropCorrection));
            Point lastPos = _queryTextBox.PointToScreen(_queryTextBox.GetPositionFromCharIndex(Math.Min(endIndex - startPropCorrection, _queryTextBox.Text.Length - 1)));

            // Builds a padded screen rectangle around the span. On a single line it spans the
            // text, so first (100,200) and last (160,200) give X 95, Y 190, width 65, height 30.
            // Over several lines it spans the whole box width.
            int screenY = Math.Min(firstPos.Y, lastPos.Y) - 10;
            int screenHeight = Math.Abs(lastPos.Y - firstPos.Y) + 30;
            int screenX = (lastPos.Y == firstPos.Y ? firstPos.X : splitContainer1.Panel2.PointToScreen(_queryTextBox.Location).X) - 5;
            int screenWidth = (lastPos.Y == firstPos.Y ? lastPos.X - firstPos.X : _queryTextBox.Width) + 5;

            _keepShowingErrorRectangle = new Rectangle(screenX, screenY, screenWidth, screenHeight);
            // The character lookup returns the nearest character even when the mouse is beyond the
            // text, so the rectangle check keeps hints from showing away from the error.
            if (!_keepShowingErrorRectangle.Contains(mousePosition))
            {
                return;
            }

            _errorLabel.Text = errorText;
            // Placed just under the rectangle, in Panel2 client coordinates because the panel is a
            // child of Panel2.
            _errorPanel.Location = splitContainer1.Panel2.PointToClient(new Point(_keepShowingErrorRectangle.X, _keepShowingErrorRectangle.Y + _keepShowingErrorRectangle.Height));

            _errorPanel.Visible = true;
        }

        private void _queryTextBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Restarts the timer only when the mouse has really moved.
            if (_showErrorsHoverPoint != e.Location)
            {
                _showErrorsHoverTimer.Start();
            }

            // Hides the hint once the mouse leaves the rectangle it was shown for.
            if (_errorPanel.Visible && !_keepShowingErrorRectangle.Contains(_queryTextBox.PointToScreen(e.Location)))
            {
                Point oldCursorPosition = Cursor.Position;
                Cursor.Position = new Point(0, 0);
                Cursor.Position = oldCursorPosition;
                _errorPanel.Visible = false;
            }

            _showErrorsHoverPoint = e.Location;
        }

        private void _queryTextBox_MouseLeave(object sender, EventArgs e)
        {
            // Stops a pending hint from appearing after the mouse has left the box.
            _showErrorsHoverTimer.Stop();
        }

        private void splitContainer1_Panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void QueryBuilder_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Asks only when the query changed and the dialog is closing some way other than OK or
            // Cancel, such as Escape or the title bar. Any answer but Yes keeps it open.
            if (Changed && _promptCancel)
            {
                if (MessageBox.Show("Are you sure you want to undo all changes to this query?", MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            }

            // Saves the Auto-Complete setting on every closing attempt, including those cancelled
            // by the prompt; the constructor reads it back.
            UiState.SaveStateItem(this, "AutoComplete", _autoCompleteToolStripMenuItem.Checked.ToString());
        }

        private void _cutStripMenuItem_Click(object sender, EventArgs e)
        {
            _queryTextBox.Cut();
        }

        private void _copyStripMenuItem_Click(object sender, EventArgs e)
        {
            _queryTextBox.Copy();
        }

        private void _pasteStripMenuItem_Click(object sender, EventArgs e)
        {
            // The pasted text raises TextChanged and is highlighted and validated like typed text.
            _queryTextBox.Paste();
        }

        /// <summary>
        /// Tree node that shows one text and inserts another, using the same image whether selected
        /// or not; used for attributes, tables and $$Feature entries.
        /// </summary>
        class InsertTextTreeNode : TreeNode
        {
            public string InsertText;

            public InsertTextTreeNode(string text, string insertText, int imageIndex) : base(text, imageIndex, imageIndex)
            {
                InsertText = insertText;
            }
        }
    }
}
