using System;
using GARRALIA.FieldServer.Web.Client.MobileDataTransfer;
using GARRALIA.Project.UI.Properties;
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.Project.UI.ViewModel {
	public class AoiSelectionViewModel : FilterViewModel<AoiFilterTemplate> {
		private Envelope _selectedAoi;
		private string _mapServiceUrl;

		public Envelope SelectedAoi {
			get {
				return _selectedAoi;
			}
			set {
				_selectedAoi = value;
				RaisePropertyChanged( "SelectedAoi" );
				Validate();
			}
		}


		/// <summary>
		/// Starts out valid and lets each branch below mark it invalid.
		/// </summary>
		public override void Validate() {
			AllPropertiesValid = true;
			Error = null;

			//if the selected aoi is null
			if ( SelectedAoi == null ) {
                //if the model is null
                if (Model == null) {
                    AllPropertiesValid = false;
                    Error = "An area must be selected";
                } else if (Model != null) {
                    //if we're looking at a preset aoi, we can just assign the selected Aoi to the initial aoi and be done with it.
                    if (Model.IsPresetAoi ) {
                        // Setting SelectedAoi runs Validate again, which then takes the bounds
                        // check with the preset envelope.
                        if (Model.InitialAoi != null) {
                            SelectedAoi = Model.InitialAoi;
                        } else {
                            AllPropertiesValid = false;
                            Error = "An area must be selected";
                        }
                        //otherwise, we need to find the initial aoi
                    } else if (Model.IsUserAoi ) {
                        //if the selected value is null, then we're sunk
                        if (string.IsNullOrEmpty( SelectedValue ) ) {
                            // Neither a preset nor a user area: with no selected value the filter
                            // stays valid.
                            AllPropertiesValid = false;
                            Error = " is required";
                        } else {
                            //otherwise we need to look at each KVP in the list, and find the one that 
                            //contains the selected value key.
                            // Foreach aoi KVP 
                            foreach (StringEnvelopeKeyValuePair aoikvp in Model.AoiList) {
                                try {
                                    var env = aoikvp.Value;

                                    // Every matching key is assigned, so the last match wins; each
                                    // assignment validates again.
                                    if (SelectedValue.Equals(aoikvp.Key)) {
                                        SelectedAoi = env;
                                    }
                                } catch (ArgumentException) {
                                    //this means the KVPair contains an invalid JSON AOI envelope map thing
                                    //this is a really crappy way to do this. kind of passive/invisible error.
                                    AllPropertiesValid = false;
                                    Error = "List contains invalid JSON map extent";
                                }
                            }
                        }
                    }
                }
            } else if ( SelectedAoi.XMax < SelectedAoi.XMin || SelectedAoi.YMax < SelectedAoi.YMin ) {
				//if the aoi is not null simply check for X/Y min/max weirdness
				AllPropertiesValid = false;
				Error = "Invalid AOI";
			}
		}

		public string MapServiceUrl {
			get {
				return _mapServiceUrl;
			}
			set {
				if ( _mapServiceUrl != value ) {
					_mapServiceUrl = value;

					RaisePropertyChanged( "MapServiceUrl" );
				}
			}
		}
	}
}
