using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;


namespace  ALRINOR.Zeno.UIControls
{


   /// <summary>
   /// ListView that, on item activation, shows its context menu at the first selected item instead
   /// of at the pointer.
   /// </summary>
   public class ListViewEx : System.Windows.Forms.ListView
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components;

      public ListViewEx()
      {
         //
         // Required for Windows.Forms Class Composition Designer support
         //
         InitializeComponent();
      }
      #region ListView Variables
      private const uint LVM_FIRST = (0x1000);
      /// <summary>
      /// Message value is LVM_FIRST plus 16; returns an item's position in list coordinates.
      /// </summary>
      private const uint LVM_GETITEMPOSITION = (LVM_FIRST + 16);
      /// <summary>
      /// Message value is LVM_FIRST plus 41; returns the list's view origin.
      /// </summary>
      private const uint LVM_GETORIGIN = (LVM_FIRST + 41);
      // Coredll is the file which contains the API Set for Windows CE.
      // User32.dll is the file which contains the API Set for standard Windows.
      private const string c_strUser32dll = "user32.dll";
      
      // Imports the SendMessage function from Windows.
      // This will be used to determine the offset of the context menu from 
      // the ListViews window.
      // Create a prototype of the dll call.
      [DllImport(c_strUser32dll, EntryPoint = "SendMessage")]
      private static extern bool SendMessage(IntPtr windowHandle,
         uint message, int index, out Point position);
       #endregion

      /// <summary>
      /// Base call comes first so ItemActivate subscribers always run, even if the menu cannot be
      /// shown.
      /// </summary>
      protected override void OnItemActivate(EventArgs e)
      {
         // Always call to ensure event is raised.
         base.OnItemActivate(e); 
         
         try 
         { 
            // Ensures context menu is set for event to be raised.
            if ((ContextMenu != null) && (SelectedIndices.Count > 0))
            {                
                Point pointItemPosition = new Point(0,0);
                // Only the first selected item is used when several are selected.
                int intIndex = SelectedIndices[0];
                // Get the position of the selected ListView item.
                SendMessage(this.Handle, LVM_GETITEMPOSITION, intIndex,
                                            out pointItemPosition);

                // Get the actual origin of the ListView.
                Point origin = new Point(0, 0);
                // The index argument is passed but this message does not use it.
                SendMessage(this.Handle, LVM_GETORIGIN, intIndex, out origin);

                // Account for the new origin so the menu is in the correct place.
                Point pointMenu = new Point(pointItemPosition.X - origin.X,
                            pointItemPosition.Y - origin.Y);

                // Show the context menu.
                ContextMenu.Show(this, pointMenu);
             }
         }
         catch { }  


      }  
      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing )
         {
            if( components != null )
               components.Dispose();
         }
         base.Dispose( disposing );
      }

      #region Component Designer generated code
      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
          this.components = new System.ComponentModel.Container();
      }
      #endregion

   }
}
