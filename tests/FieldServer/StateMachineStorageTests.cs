/*
 * Tests the ADO state-machine storage: states, a workflow with a manual transition, feature state
 * changes and their history, state lookup by name, and a state row with no configuration. Each
 * test instance configures a new storage on a recreated database in its constructor and disposes
 * it afterwards, so tests see only the rows they add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARRALIA.FieldServer.StateMachine;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using Xunit;

namespace GARRALIA.Tests.FieldServer
{
    public class StateMachineStorageTests : IDisposable
    {
        /// <summary>
        /// One storage per test instance; Dispose releases it after each test.
        /// </summary>
        private readonly AdoStateMachineStorage _storage = new AdoStateMachineStorage();

        public StateMachineStorageTests()
        {
            _storage.Configure(new Dictionary<string, string>
            {
                { "ConnectionString", FieldServerDatabase.Create() },
                { "DatabasePlatform", "POSTGRES" },
                { "Schema", "public" },
            });
        }

        public void Dispose()
        {
            _storage.Dispose();
        }

        [Fact]
        public void FeatureMovesThroughATransitionAndKeepsItsHistory()
        {
            var draft = _storage.AddState("Draft");
            var review = _storage.AddState("Review");
            var submit = new ManualTransitionSpec { Name = "Submit", FromState = draft, ToState = review };
            var workflow = _storage.AddWorkflow("Inspection", new TransitionSpec[] { submit });
            _storage.AssignWorkflowToFeatureService("poles", workflow.Id.Value);

            // Reads the workflow back from the database; the transition's states come back
            // resolved, so ToState has its name and FromState has the same Id.
            var stored = _storage.GetWorkflowForFeatureService("poles");
            var transition = (ManualTransitionSpec)stored.Transitions.Single();
            Assert.Equal("Review", transition.ToState.Name);
            Assert.Equal(draft.Id, transition.FromState.Id);

            var project = Guid.NewGuid();
            Assert.NotNull(_storage.SetFeatureState("poles", "17", draft, "alice", "created", project, "alice", null));
            // The short sleep gives the two history rows different timestamps, which the ordering
            // below relies on.
            System.Threading.Thread.Sleep(10);
            var moved = _storage.SetFeatureState("poles", "17", transition.ToState, "bob", "submitted", project, "alice", null);

            Assert.Equal("Review", moved.State.Name);
            Assert.Equal("Review", _storage.GetFeatureState("poles", "17").State.Name);
            var history = _storage.GetHistory("poles", "17").OrderBy(h => h.Timestamp).ToList();
            Assert.Equal(new[] { "Draft", "Review" }, history.Select(h => h.State.Name));
            Assert.Equal(new[] { "alice", "bob" }, history.Select(h => h.User));
            // Filtering by Review's Id returns only feature 17, the one moved into that state.
            Assert.Equal(new[] { "17" }, _storage.QueryFeatureStates("poles", null, review.Id, null, null, null, null, null).Select(f => f.OID));
        }

        [Fact]
        public void StateIsMatchedByNameWhenItHasNoId()
        {
            _storage.AddState("Draft");
            // A State without an Id is matched by name regardless of case, so "draft" resolves to
            // the stored "Draft".
            var byName = _storage.SetFeatureState("poles", "5", new State { Name = "draft" }, "alice", null, Guid.NewGuid(), "alice", null);
            Assert.Equal("Draft", byName.State.Name);
            // A name with no stored state sets nothing and returns null.
            Assert.Null(_storage.SetFeatureState("poles", "6", new State { Name = "Unknown" }, "alice", null, Guid.NewGuid(), "alice", null));
        }

        [Fact]
        public void StateStoredWithoutConfigLetsNoOwnerEditInAWorkflow()
        {
            // state_config may be NULL, as for a state row added by hand.
            using (var db = _storage.GetDatabase())
                db.Database.ExecuteSqlCommand("INSERT INTO cp_state (id, name) VALUES ({0}, {1})", Guid.NewGuid(), "Draft");
            // GetStates returns the row inserted by hand, with no state configuration.
            var draft = _storage.GetStates().Single();
            // With no configuration stored, the owner cannot edit in any workflow, here one named
            // "Inspection".
            Assert.False(draft.OwnerCanEditForWorkflow(new Workflow { Name = "Inspection" }));
        }
    }
}
