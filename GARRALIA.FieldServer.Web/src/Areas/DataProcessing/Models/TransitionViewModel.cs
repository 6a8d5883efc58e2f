/*
 * Carries one workflow transition between its typed spec and an edit form, in both directions. The
 * spec-taking constructor records the spec's full type name in TransitionType and stores the spec
 * in the one matching typed property, turning an email spec's recipients into newline-separated
 * text. After a post, GetTransition reverses this: it uses TransitionType to pick which typed
 * property to return, first copying RequiredStatus or DynamicProperty back into the
 * post-processing or email spec. TransitionType must therefore survive the round trip through the
 * form.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.FieldServer.StateMachine;
using GARRALIA.Project;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;

#endregion

namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    public class TransitionViewModel
    {
        public string TransitionType { get; set; }

        public IEnumerable<string> States { get; set; }

        public IEnumerable<SelectListItem> RequiredPermissions;
        public IEnumerable<string> Permissions { get; set; }

        public string DynamicProperty { get; set; }
        public string RequiredStatus { get; set; }

        public IEnumerable<string> PostProcessingStatusTypes
        {
            get
            {
                // Names of every PostProcessingStatus member, rebuilt on each read; RequiredStatus
                // is expected to hold one of these names, since GetTransition parses it back with
                // Enum.Parse.
                return Enum.GetNames(typeof(PostProcessingStatus));
            }
        }

        /// <summary>
        /// The specialized transition spec from above.  You cannot create a TransitionSpec
        /// object which will enable the manage form to show you all of the dynamic
        /// properties in the expanded form, therefore we pull in one of the following transition
        /// types if it's used.
        /// </summary>

        
        public AttributeCriteriaTransitionSpec AttributeCriteriaSpec { get; set; }
        public ManualTransitionSpec ManualSpec { get; set; }
        public PostProcessingStatusAutomaticTransitionSpec PostProcessingSpec { get; set; }
        public EmailAutomaticTransitionSpec EmailSpec { get; set; }
        public NCSPodsLoaderTransitionSpec PODSLoaderSpec { get; set; }
        public GeoProcessingTransitionSpec GeoProcessingSpec { get; set; }
        public CSharpCustomTransitionSpec CSharpSpec { get; set; }

        public TransitionViewModel(TransitionSpec spec)
        {
            // Type.ToString gives the namespace-qualified name, which GetTransition compares
            // exactly; a spec of any other runtime type, including a subclass of a listed one,
            // gets a name GetTransition cannot match, so it throws.
            TransitionType = spec.GetType().ToString();

            if (spec is AttributeCriteriaTransitionSpec)
            {
                AttributeCriteriaSpec = spec as AttributeCriteriaTransitionSpec;
            }
            else if (spec is PostProcessingStatusAutomaticTransitionSpec)
            {
                PostProcessingSpec = spec as PostProcessingStatusAutomaticTransitionSpec;
            }
            else if (spec is EmailAutomaticTransitionSpec)
            {
                EmailSpec = spec as EmailAutomaticTransitionSpec;

                // Joins recipients one per line, e.g. ["a", "b"] becomes "a", newline, "b";
                // Aggregate without a seed throws on an empty sequence, so the Count check gives
                // "" instead.
                DynamicProperty = EmailSpec.SendToUserList.Count > 0 ? EmailSpec.SendToUserList.Aggregate((a, b) => a + Environment.NewLine + b) : "";
            }
            else if (spec is ManualTransitionSpec)
            {
                ManualSpec = spec as ManualTransitionSpec;

            }
            else if (spec is NCSPodsLoaderTransitionSpec)
            {
                PODSLoaderSpec = spec as NCSPodsLoaderTransitionSpec;
            }
            else if (spec is GeoProcessingTransitionSpec)
            {
                GeoProcessingSpec = spec as GeoProcessingTransitionSpec;
            }
            else if (spec is CSharpCustomTransitionSpec)
            {
                CSharpSpec = spec as CSharpCustomTransitionSpec;
            }

        }

        /// <summary>
        /// Lets the MVC model binder create the object on post; every property starts null, so
        /// TransitionType and the matching spec must come from the form.
        /// </summary>
        public TransitionViewModel()
        {

        }

        public TransitionSpec GetTransition()
        {

            if (TransitionType == typeof(AttributeCriteriaTransitionSpec).ToString())
            {
                return AttributeCriteriaSpec;
            }
            else if (TransitionType == typeof(ManualTransitionSpec).ToString())
            {
                return ManualSpec;
            }
            else if (TransitionType == typeof(PostProcessingStatusAutomaticTransitionSpec).ToString())
            {
                // An empty RequiredStatus keeps the spec's existing status; a name that is not a
                // PostProcessingStatus member makes the case-sensitive Enum.Parse throw.
                if (!String.IsNullOrEmpty(RequiredStatus))
                    PostProcessingSpec.RequiredStatus = (PostProcessingStatus)Enum.Parse(typeof(PostProcessingStatus), RequiredStatus);

                return PostProcessingSpec;
            }
            else if (TransitionType == typeof(EmailAutomaticTransitionSpec).ToString())
            {
                if (!String.IsNullOrEmpty(DynamicProperty))
                {
                    // Inverse of the constructor's join; with StringSplitOptions.None a trailing
                    // newline survives as an empty name, so "a", newline, "b", newline, "a",
                    // newline gives a, b and "" after Distinct. Empty text leaves the old list in
                    // place.
                    List<string> rawSendToNames = DynamicProperty.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).Distinct().ToList();

                        EmailSpec.SendToUserList = rawSendToNames;
                }

                return EmailSpec;
            }
            else if (TransitionType == typeof(NCSPodsLoaderTransitionSpec).ToString())
            {
                return PODSLoaderSpec;
            }
            else if (TransitionType == typeof(GeoProcessingTransitionSpec).ToString())
            {
                return GeoProcessingSpec;
            }
            else if (TransitionType == typeof(CSharpCustomTransitionSpec).ToString())
            {
                return CSharpSpec;
            }

            // Reached when TransitionType is null or names none of the listed spec types.
            throw new UnexpectedException(
                "Tried to return a specialized TransitionSpec object, but the TransitionType doesn't any known implementing types");
        }
    }
}
