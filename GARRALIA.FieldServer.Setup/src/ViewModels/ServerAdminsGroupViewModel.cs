/*
 * Manages a local Windows group named from the OEM short name plus "ServerAdmins". The status
 * check lists the group's members in GroupMembers and passes only when the group exists and the
 * current user's token is in it. The setup action creates the group with the current user as its
 * first member. GroupMembers is bound for display, so it is changed only on the UI dispatcher, and
 * any change to it sets HasGroupChanges, which makes the next check ask before discarding edits.
 */
using System;
using System.Collections.ObjectModel;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using System.Windows;
using Microsoft.Windows.Controls;
using GARRALIA.Util;
using GARRALIA.Util.DirectoryServices;
using GARRALIA.Wpf;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
    public class ServerAdminsGroupViewModel : SetupTaskViewModel
    {
        private static string GROUP_NAME = Configuration.OEM.ShortName + "ServerAdmins";

        public ServerAdminsGroupViewModel()
        {
            TaskName = Configuration.OEM.ShortName + "ServerAdmins group";
            TaskDescription = "Creates local group and adds current user to the " + Configuration.OEM.ShortName + "ServerAdmins group. This group is allowed unrestricted access to " + Configuration.OEM.ShortName + " Server for configuration and management purposes. NOTE: Creating the group may take up to one minute to complete.";
            GroupMembers = new ObservableCollection<string>();
            // Any add, remove or clear, including the refills done by the status check, marks the
            // list as changed.
            GroupMembers.CollectionChanged += (sender, e) =>
            {
                HasGroupChanges = true;
            };
            HasGroupChanges = false;
        }

        public override bool SupportsRunTaskSetup
        {
            get { return true; }
        }

        public ObservableCollection<string> GroupMembers { get; private set; }

        public bool HasGroupChanges { get; set; }

        protected override void CheckTaskStatusImp()
        {
            if (HasGroupChanges)
            {
                bool confirm = false;
                // Invoke blocks this thread until the user answers on the UI thread, so confirm is
                // set before it is read.
                DispatcherHunter.Dispatcher.Invoke(new Action(() =>
                {
                    confirm = Microsoft.Windows.Controls.MessageBox.Show("You have made unsaved changes to the group membership. Are you sure you want to refresh the status and lose your changes?",
                        "Changes will be lost", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes;
                }));
                if (!confirm)
                {
                    // Declining leaves the member list, status and completion state exactly as
                    // they were.
                    return;
                }
            }
            TaskComplete = null;
            TaskStatus = "Checking...";
            try
            {
                var machineContext = new PrincipalContext(ContextType.Machine);
                var garraliaAdminsGroup = GroupPrincipal.FindByIdentity(machineContext, GROUP_NAME);
                if (garraliaAdminsGroup == null)
                {
                    DispatcherHunter.Dispatcher.Invoke(new Action(() =>
                    {
                        // Clearing raises CollectionChanged, which sets HasGroupChanges, so the
                        // flag is reset after it inside the same dispatcher call.
                        GroupMembers.Clear();
                        HasGroupChanges = false;
                    }));
                    TaskComplete = false;
                    TaskStatus = GROUP_NAME + " group not created.";
                }
                else
                {
                    var currentMembers = garraliaAdminsGroup.GetMembers(false);
                    DispatcherHunter.Dispatcher.Invoke(new Action(() =>
                    {
                        GroupMembers.Clear();
                        foreach (var member in currentMembers)
                        {
                            // Each member's SID is translated to an NTAccount name in the form
                            // machine-or-domain backslash user, and lowercased.
                            GroupMembers.Add(member.Sid.Translate(typeof(NTAccount)).ToString().ToLower());
                        }
                    }));
                    //Check that the current user is a member of the group
                    WindowsIdentity identity = WindowsIdentity.GetCurrent();
                    var principal = new WindowsPrincipal(identity);
                    // IsInRole reads the groups in the current logon token, so a membership added
                    // during this session is not seen until the user logs on again.
                    if (!principal.IsInRole(GROUP_NAME))
                    {
                        TaskComplete = false;
                        TaskStatus = "Current user is not a member of the local " + GROUP_NAME + " group. Configuration operations will be disabled. If you have been recently added to the group, you may need to log out and back in for the membership to take effect.";
                    }
                    else
                    {
                        // The refill above set HasGroupChanges; it is cleared only on this path,
                        // so a failed membership check leaves it set.
                        HasGroupChanges = false;
                        TaskComplete = true;
                        TaskStatus = "OK";
                    }
                }
            }
            catch (PrincipalOperationException ex)
            {
                TaskComplete = false;
                TaskStatus = "An error occurred checking the server admins group. Please make sure there are no invalid Windows users in the " + Configuration.OEM.ShortName + "ServerAdmins group?";
            }
            catch (Exception ex)
            {
                TaskComplete = false;
                TaskStatus = "Unknown exception occurred. Please check the event log for details";
                Logger.LogError(ex);
            }
        }

        protected override void RunTaskSetupImp()
        {
            try
            {
                TaskComplete = null;
                TaskStatus = "Configuring...";
                var machineContext = new PrincipalContext(ContextType.Machine);
                var garraliaAdminsGroup = GroupPrincipal.FindByIdentity(machineContext, GROUP_NAME);
                if (garraliaAdminsGroup == null)
                {
                    LocalDirectory.CreateGroup(GROUP_NAME, "Members of this group have unrestricted access to " + Configuration.OEM.ShortName + " Server");
                    garraliaAdminsGroup = GroupPrincipal.FindByIdentity(machineContext, GROUP_NAME);
                    // The group is looked up again after creation to get a principal that can take
                    // members, then the current user is added and saved. An existing group is left
                    // unchanged.
                    garraliaAdminsGroup.Members.Add(UserPrincipal.Current);
                    garraliaAdminsGroup.Save();
                }
                // The changed flag is cleared even when the group already existed and nothing was
                // written.
                HasGroupChanges = false;
            }
            catch (Exception ex)
            {
                // On failure the state goes back to undetermined and the exception is logged.
                TaskComplete = null;
                TaskStatus = "Exception occurred while running task. Please check the event log.";
                Logger.LogError(ex);
            }
        }
    }
}
