/*
 * Validates an area-of-interest choice for a filter template. The area can come from a preset,
 * from a named entry picked out of the template's list, or be assigned directly. Assigning
 * SelectedAoi always revalidates, so Validate can fill SelectedAoi from the template and then
 * re-enter itself to check the bounds of what it just assigned. MapServiceUrl is only stored and
 * announced to listeners.
 */
using System;
using System.Windows.Input;
using GARRALIA.Project.Selection;
using GARRALIA.Util;

namespace GARRALIA.Project.UI.ViewModel
{
    public class AoiSelectionViewModel : FilterViewModel<AoiFilterTemplate>
    {
        private Envelope _selectedAoi;
        public Envelope SelectedAoi
        {
            get
            {
                return this._selectedAoi;
            }

            set
            {
                this._selectedAoi = value;
                this.RaisePropertyChanged("SelectedAoi");
                Validate();
            }
        }

        /// <summary>
        /// Works in two ways. With no area yet, it tries to derive one from the model. With an
        /// area, it only checks that the maximum corners are not below the minimum ones, so XMin 10
        /// with XMax 5 fails. Validity is reset to true first, so each call starts from a valid
        /// state.
        /// </summary>
        public override void Validate()
        {
            AllPropertiesValid = true;
            Error = null;

            if (SelectedAoi == null)
            {
                // Without a model no area can be selected
                if (Model == null)
                {
                    AllPropertiesValid = false;
                    Error = "An area must be selected";
                    return;
                }

                // If this is a preset AOI, set the SelectedAoi from the InitialAoi
                if (Model != null &&
                   Model.IsPresetAoi)
                {
                    if (Model.InitialAoi == null)
                    {
                        AllPropertiesValid = false;
                        Error = "An area must be selected";
                        return;
                    }

                    // This assignment re-enters Validate with a non-null area, so the bounds check
                    // runs on the preset before this call returns.
                    SelectedAoi = Model.InitialAoi;
                }
                else if (Model != null &&
                         Model.IsUserAoi)
                {
                    if (String.IsNullOrEmpty(SelectedValue))
                    { 
                        AllPropertiesValid = false;
                        Error = " is required";
                        return;
                    }
                        

                    Envelope selectedExtent;
                    // Every entry whose key equals the selected value is applied, so with
                    // duplicate keys the last match wins.
                    foreach (StringEnvelopeKeyValuePair aoiListItem in Model.AoiList)
                    {

                        try
                        {
                            selectedExtent = aoiListItem.Value;
                            if (SelectedValue.Equals(aoiListItem.Key))
                                SelectedAoi = selectedExtent;
                        }
                        catch (ArgumentException)
                        {
                            AllPropertiesValid = false;
                            Error = "List contains invalid JSON map extent";
                            // Reading an entry's Value can throw ArgumentException; such an entry
                            // marks the result invalid, but the loop keeps looking. A later match
                            // reassigns SelectedAoi, and the nested Validate that follows resets
                            // validity.
                            continue;
                        }
                    }
                }
            }
            else
            {
                if (SelectedAoi.XMax < SelectedAoi.XMin || SelectedAoi.YMax < SelectedAoi.YMin)
                {
                    AllPropertiesValid = false;
                    Error = "Invalid AOI";
                }
            }
        }

        private string _mapServiceUrl;
        public string MapServiceUrl
        {
            get { return _mapServiceUrl; }
            set
            {
                if (_mapServiceUrl != value)
                {
                    _mapServiceUrl = value;
                    RaisePropertyChanged("MapServiceUrl");
                }
            }
        }
    }
}
