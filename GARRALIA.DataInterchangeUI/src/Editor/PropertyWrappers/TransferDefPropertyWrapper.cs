/*
 * Presents a transfer definition's settings in a property editor by registering property
 * definitions and answering get and set events for them. The constructor checks the editor's
 * current definition type once to decide which properties to register. Both handlers pick a field
 * by the property's display name and read or write the matching member of `_editor.TransferDef`.
 */
using System.Collections.Generic;
using System.Drawing.Design;

using GARRALIA.DataInterchange;
using GARRALIA.Project.UI;
using static GARRALIA.Util.Configuration;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
    /// <summary>
    /// Exposes the settings of a transfer definition as editable runtime properties.
    /// </summary>
    internal class TransferDefPropertyWrapper : RuntimePropertyWrapper
    {
        /// <summary>
        /// The editor container the PropertyWrapper is attached to.  Must be accessed on the main
        /// UI thread only.
        /// </summary>
        private IEditorContainer _editor;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TransferDefPropertyWrapper(IEditorContainer editor)
        {
            _editor = editor;

            // The handlers find each value by its display name, so every name string below must
            // match the case labels in both handlers character for character.
            GetValue += TransferDefPropertyWrapper_GetValue;
            SetValue += TransferDefPropertyWrapper_SetValue;

            PropertyDef prop = new PropertyDef("Project Name", typeof(string), "Misc", "The default name of the project in " + OEM.ShortName + ".");
            Properties.Add(prop);
            // This property is also the one selected first, because `DefaultProperty` names it.
            DefaultProperty = "Project Name";

            // The license level is registered only when the definition is a
            // `StandaloneTransferDef`, which the getter's cast below relies on.
            if (_editor.TransferDef is StandaloneTransferDef)
            {
                prop = new PropertyDef("Miner && Miner License Level", typeof(MinerMinerProductCode), "Misc", "The Miner & Miner product code to check out.", MinerMinerProductCode.None);
                Properties.Add(prop);
            }

            // The editor type is named by an assembly-qualified string and resolved as a
            // `UITypeEditor`, so each line the user enters becomes one project name. The
            // property's default is an empty list.
            Properties.Add(new PropertyDef("Linked Projects", typeof(List<string>), "Misc", "Linked projects to load.  Enter project names, 1 per line.", new List<string>(), "System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor)));

            Properties.Add(new PropertyDef("Description", typeof(string), "Misc", "The description shown in " + OEM.ShortName + " Field Server"));

            Properties.Add(new PropertyDef("Split Attachment Project", typeof(bool), "Misc", "Set to true if attachment tables should be exported (downloaded) as a separate project. This allows uploading attachments separate from field data and is useful if attachments are especially large. Only tables with 'Enable Advanced Attachment Config' set to true will be split into a separate project."));

        }

        /// <summary>
        /// Sets a runtime value.  Called on the UI thread.
        /// </summary>
        private void TransferDefPropertyWrapper_SetValue(object sender, PropertyDefEventArgs e)
        {
            // Each case casts `e.Value` to the type its `PropertyDef` declared. A name with no
            // case is ignored.
            switch (e.Property.Name)
            {
                case "Project Name":
                    _editor.TransferDef.ProjectName = (string)e.Value;
                    break;
                case "Miner && Miner License Level":
                    // A non-standalone definition throws `InvalidOperationException` instead of
                    // ignoring the value.
                    if (_editor.TransferDef is StandaloneTransferDef)
                        ((StandaloneTransferDef)_editor.TransferDef).MinerMinerLicenseLevel = (MinerMinerProductCode)e.Value;
                    else throw new System.InvalidOperationException("Non-supported CSN for MM licensing.");
                    break;
                // No member is written for this name. The getter reads the value from
                // `TransferDef.LinkedProjects`.
                case "Linked Projects":
                    break;
                case "Description":
                    _editor.TransferDef.Description = (string)e.Value;
                    break;
                case "Split Attachment Project":
                    _editor.TransferDef.SplitAttachmentProject = (bool)e.Value;
                    break;
            }
        }

        /// <summary>
        /// Gets a runtime value.  Called on the UI thread.
        /// </summary>
        private void TransferDefPropertyWrapper_GetValue(object sender, PropertyDefEventArgs e)
        {
            // When no definition is loaded, `e.Value` is left unchanged.
            if (_editor.TransferDef == null) return;

            switch (e.Property.Name)
            {
                case "Project Name":
                    e.Value = _editor.TransferDef.ProjectName;
                    break;                
                case "Linked Projects":
                    e.Value = _editor.TransferDef.LinkedProjects;
                    break;
                case "Miner && Miner License Level":
                    // The cast is unchecked. It holds only because the constructor registers this
                    // property just for standalone definitions.
                    e.Value = ((StandaloneTransferDef)_editor.TransferDef).MinerMinerLicenseLevel;
                    break;
                case "Description":
                    e.Value = _editor.TransferDef.Description;
                    break;
                case "Split Attachment Project":
                    e.Value = _editor.TransferDef.SplitAttachmentProject;
                    break;
            }
        }

    }

}
