/*
 * Edits the internet-source settings of a realtime profile: the device link (Bluetooth or internal
 * modem), the internet connection kind, the correction server, RTK data format, network type and
 * reference antenna. The Form itself only hosts pnlPage, which the Parent setter moves into
 * whatever control hosts the page. SetObjects must be given an array holding an IRealtimeProfile
 * before the handlers can work, because each handler reads m_rtProfile and casts its
 * Device.SourceConnection to InternetConnection. The combo box handlers write each selection
 * straight into that profile. The picture-box click handlers open nested
 * EditPropertiesWizardDialog pages and apply the result only when the dialog returns OK. Most
 * handlers catch exceptions and log them through AppUtilities.LogError instead of letting them
 * escape.
 */
namespace ALRINOR.Zeno.Connections.Forms
{
	/// <summary>
	/// A Form implementing IWizardPage whose controls all live on pnlPage, so the host shows the
	/// panel rather than the Form window.
	/// </summary>
	internal class InternetPropertiesWizardPage : System.Windows.Forms.Form, IWizardPage
	{
		private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Vertical distance between the device row and the internet connection row, measured once
		/// from the designer layout in SetUIValues. SetUIProperties moves every lower row by this
		/// amount. For example, with cmbDevice at Y=10 and cmbInternetConn at Y=40, the value is
		/// 30.
		/// </summary>
		private int m_nLocYDiff;
		private ALRINOR.Zeno.GNSS.Realtime.DialUpStationManager m_dialUpStationManager = ALRINOR.Zeno.GNSS.GNSSMeasurementEngine.DialUpStationManager;
		/// <summary>
		/// The engine's shared server manager; tpxServer_Click pushes an edited server back into it
		/// by the old server's ID.
		/// </summary>
		private ALRINOR.Zeno.GNSS.Realtime.RealtimeDataServerManager m_rtDataServerManager = ALRINOR.Zeno.GNSS.GNSSMeasurementEngine.RealtimeDataServerManager;
		/// <summary>
		/// The array passed to SetObjects, kept so nested property pages receive the same objects.
		/// </summary>
		private object[] m_arrObjects;
		/// <summary>
		/// The single "Automatic" reference antenna entry, with a null value. The same instance is
		/// reused so that Contains, Insert and Remove in cmbRtkDataFormat_SelectedIndexChanged can
		/// find it.
		/// </summary>
		private ALRINOR.Zeno.GNSS.ListItem m_lstItemAutomatic;
		private ALRINOR.Zeno.GNSS.Realtime.IRealtimeProfile m_rtProfile;
		/// <summary>
		/// The single Auto network type entry, reused in the same way as m_lstItemAutomatic so it
		/// can be added and removed as the data format changes.
		/// </summary>
		private ALRINOR.Zeno.GNSS.EnumListItem m_enItemNetTypeAuto;
		/// <summary>
		/// Cached device connections, one per link kind. cmbDevice_SelectedIndexChanged creates
		/// each one lazily and reuses it, so switching away and back keeps the earlier object and
		/// its settings.
		/// </summary>
		private ALRINOR.Zeno.Ports.ComPortConnection m_comPortConnection;
		private ALRINOR.Zeno.GNSS.Realtime.BluetoothConnection m_bluetoothConnection;
		private ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection m_internalGSMConnection;
		private System.ComponentModel.IContainer components = null;
		private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
		private System.Windows.Forms.Label lblDevice;
		private System.Windows.Forms.Label lblInternetConn;
		private System.Windows.Forms.Label lblRtkServer;
		private System.Windows.Forms.Label lblRtkDataFormat;
		private System.Windows.Forms.ComboBox cmbDevice;
		private System.Windows.Forms.ComboBox cmbInternetConn;
		private System.Windows.Forms.ComboBox cmbServer;
		private System.Windows.Forms.ComboBox cmbRtkDataFormat;
		private System.Windows.Forms.ComboBox cmbDeviceType;
		private System.Windows.Forms.Label lblDeviceType;
		private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxRtkServer;
		private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxInternetConn;
		private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxDevice;
		private System.Windows.Forms.ComboBox cmbRefAntenna;
		private System.Windows.Forms.Label lblRefAntenna;
		private System.Windows.Forms.ComboBox cmbNetworkType;
		private System.Windows.Forms.Label lblNetworkType;
		/// <summary>
		/// InitializeComponent must run first because SetUIValues reads control positions and fills
		/// the lists. The combos are then set to DropDownList so users can only pick listed items
		/// and never type free text.
		/// </summary>
		public InternetPropertiesWizardPage()
		{
			this.InitializeComponent();
			this.SetUIValues();
			this.cmbServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRefAntenna.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbInternetConn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRtkDataFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbNetworkType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		}
		/// <summary>
		/// Fills every combo with its fixed choices and sets the property-button images; it runs
		/// once from the constructor, before any profile is known.
		/// </summary>
		private void SetUIValues()
		{
			try
			{
				// Measured here, before SetUIProperties has moved anything, so the value reflects
				// the designer spacing.
				this.m_nLocYDiff = this.cmbInternetConn.Location.Y - this.cmbDevice.Location.Y;
				this.cmbDevice.Items.Add(ALRINOR.Zeno.GNSS.AppUtilities.GetDeviceConnectionTypeListItem(ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceConnectionType.Bluetooth, ALRINOR.Zeno.GNSS.Realtime.RealtimeProfileType.Client));
				// The mobile phone link is offered only when an internal GSM modem is present;
				// otherwise Bluetooth is the only device choice.
				if (ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection.IsModemInstalled)
				{
					this.cmbDevice.Items.Add(ALRINOR.Zeno.GNSS.AppUtilities.GetDeviceConnectionTypeListItem(ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceConnectionType.MobilePhone, ALRINOR.Zeno.GNSS.Realtime.RealtimeProfileType.Client));
				}
				this.cmbDeviceType.Items.Add(ALRINOR.Zeno.GNSS.AppUtilities.GetRealtimeDeviceTypeListItem(ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceType.Smartphone));
				this.cmbDeviceType.Items.Add(ALRINOR.Zeno.GNSS.AppUtilities.GetRealtimeDeviceTypeListItem(ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceType.Modem));
				this.cmbInternetConn.Items.Add(this.GetInternetConnectionTypeListItem(ALRINOR.Zeno.Devices.InternetConnectionType.GPRS));
				this.cmbInternetConn.Items.Add(this.GetInternetConnectionTypeListItem(ALRINOR.Zeno.Devices.InternetConnectionType.DialUp));
				this.cmbInternetConn.Items.Add(this.GetInternetConnectionTypeListItem(ALRINOR.Zeno.Devices.InternetConnectionType.Active));
				// The combo holds the RealtimeDataServer objects themselves, so handlers cast
				// SelectedItem straight back to a server.
				for (int i = 0; i < ALRINOR.Zeno.GNSS.GNSSMeasurementEngine.RealtimeDataServerManager.Count; i++)
				{
					this.cmbServer.Items.Add(ALRINOR.Zeno.GNSS.GNSSMeasurementEngine.RealtimeDataServerManager[i]);
				}
				ALRINOR.Zeno.GNSS.EnumListItem[] rTKDataFormatListItems = ALRINOR.Zeno.GNSS.AppUtilities.GetRTKDataFormatListItems();
				for (int i = 0; i < rTKDataFormatListItems.Length; i++)
				{
					ALRINOR.Zeno.GNSS.EnumListItem enumItem = rTKDataFormatListItems[i];
					this.cmbRtkDataFormat.Items.Add(enumItem);
				}
				// The Auto network type goes in ahead of the regular types so it sits at index 0;
				// cmbRtkDataFormat_SelectedIndexChanged later removes it or re-inserts it at 0.
				this.m_enItemNetTypeAuto = ALRINOR.Zeno.GNSS.AppUtilities.GetRTKNetworkTypeListItem(ALRINOR.Zeno.GNSS.Realtime.RTKNetworkType.Auto);
				if (!this.cmbNetworkType.Items.Contains(this.m_enItemNetTypeAuto))
				{
					this.cmbNetworkType.Items.Add(this.m_enItemNetTypeAuto);
				}
				ALRINOR.Zeno.GNSS.EnumListItem[] rTKNetworkTypeListItems = ALRINOR.Zeno.GNSS.AppUtilities.GetRTKNetworkTypeListItems();
				for (int i = 0; i < rTKNetworkTypeListItems.Length; i++)
				{
					ALRINOR.Zeno.GNSS.EnumListItem networkTypeItem = rTKNetworkTypeListItems[i];
					this.cmbNetworkType.Items.Add(networkTypeItem);
				}
				// A null value marks "Automatic". cmbRefAntenna_SelectedIndexChanged leaves the
				// antenna name empty for any entry whose value is not an IGNSSAntenna.
				this.m_lstItemAutomatic = new ALRINOR.Zeno.GNSS.ListItem(null, ALRINOR.Zeno.SurveyEngines.Resource.OptionAutomatic);
				if (!this.cmbRefAntenna.Items.Contains(this.m_lstItemAutomatic))
				{
					this.cmbRefAntenna.Items.Add(this.m_lstItemAutomatic);
				}
				ALRINOR.Zeno.GNSS.ListItem[] referenceAntennaList = ALRINOR.Zeno.GNSS.AppUtilities.GetReferenceAntennaList();
				for (int i = 0; i < referenceAntennaList.Length; i++)
				{
					ALRINOR.Zeno.GNSS.ListItem item = referenceAntennaList[i];
					this.cmbRefAntenna.Items.Add(item);
				}
				this.tpxDevice.Image = ALRINOR.Zeno.SurveyEngines.Resource.Properties;
				this.tpxDevice.DisabledImage = ALRINOR.Zeno.SurveyEngines.Resource.DisabledProperties;
				this.tpxInternetConn.Image = ALRINOR.Zeno.SurveyEngines.Resource.Properties;
				this.tpxInternetConn.DisabledImage = ALRINOR.Zeno.SurveyEngines.Resource.DisabledProperties;
				this.tpxRtkServer.Image = ALRINOR.Zeno.SurveyEngines.Resource.Properties;
				this.tpxRtkServer.DisabledImage = ALRINOR.Zeno.SurveyEngines.Resource.DisabledProperties;
			}
			catch (System.Exception ex)
			{
				// A failure part way through is only logged, so the combos filled before the
				// failure keep their items and the rest stay empty.
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(ALRINOR.Zeno.Connections.Forms.InternetPropertiesWizardPage.log, ex);
			}
		}
		/// <summary>
		/// Converts an item's BaseValue back to InternetConnectionType; this is the reverse of
		/// GetInternetConnectionTypeListItem.
		/// </summary>
		private ALRINOR.Zeno.Devices.InternetConnectionType GetInternetConnectionTypeEnumValue(ALRINOR.Zeno.GNSS.EnumListItem connectionTypeListItem)
		{
			return (ALRINOR.Zeno.Devices.InternetConnectionType)System.Enum.ToObject(typeof(ALRINOR.Zeno.Devices.InternetConnectionType), connectionTypeListItem.BaseValue);
		}
		/// <summary>
		/// Returns a new list item on each call. Callers assign it to SelectedItem, and a ComboBox
		/// locates an item through Equals, so the match depends on EnumListItem equality rather
		/// than reference identity. Any enum value not handled in the switch returns
		/// default(EnumListItem).
		/// </summary>
		private ALRINOR.Zeno.GNSS.EnumListItem GetInternetConnectionTypeListItem(ALRINOR.Zeno.Devices.InternetConnectionType connectionType)
		{
			int baseValue = (int)connectionType;
			ALRINOR.Zeno.GNSS.EnumListItem result = default(ALRINOR.Zeno.GNSS.EnumListItem);
			switch (connectionType)
			{
			case ALRINOR.Zeno.Devices.InternetConnectionType.GPRS:
				// The GPRS and dial-up labels are fixed text; only the Active label comes from
				// resources.
				result = new ALRINOR.Zeno.GNSS.EnumListItem(baseValue, "GPRS");
				break;
			case ALRINOR.Zeno.Devices.InternetConnectionType.DialUp:
				result = new ALRINOR.Zeno.GNSS.EnumListItem(baseValue, "Dial up (CSD)");
				break;
			case ALRINOR.Zeno.Devices.InternetConnectionType.Active:
				result = new ALRINOR.Zeno.GNSS.EnumListItem(baseValue, ALRINOR.Zeno.SurveyEngines.Resource.ActiveConnection);
				break;
			}
			return result;
		}
		/// <summary>
		/// Shows or hides the device rows according to the connection kind and slides the rows
		/// below them up or down to match. It also loads the device link and device type combos
		/// from the profile. It is called from SetObjects and again after the connection has been
		/// edited.
		/// </summary>
		private void SetUIProperties()
		{
			try
			{
				ALRINOR.Zeno.GNSS.Realtime.IRealtimeDevice device = this.m_rtProfile.Device;
				// Throws InvalidCastException, which is then logged, if the source connection is
				// not an InternetConnection.
				ALRINOR.Zeno.GNSS.Realtime.InternetConnection internetConnection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)device.SourceConnection;
				// An Active connection needs no phone or modem link, so the device and device type
				// rows are hidden and the gap they leave is closed.
				if (internetConnection.ConnectionType == ALRINOR.Zeno.Devices.InternetConnectionType.Active)
				{
					this.lblDevice.Visible = false;
					this.cmbDevice.Visible = false;
					this.tpxDevice.Visible = false;
					this.lblDeviceType.Visible = false;
					this.cmbDeviceType.Visible = false;
					// Guards against moving the rows up twice. For example, if the label starts at
					// Y=40 with a gap of 30, it moves to 10. On the next call 10 > 30 is false, so
					// nothing moves again.
					if (this.lblInternetConn.Location.Y > this.m_nLocYDiff)
					{
						this.lblInternetConn.Location = new System.Drawing.Point(this.lblInternetConn.Location.X, this.lblInternetConn.Location.Y - this.m_nLocYDiff);
						this.cmbInternetConn.Location = new System.Drawing.Point(this.cmbInternetConn.Location.X, this.cmbInternetConn.Location.Y - this.m_nLocYDiff);
						this.tpxInternetConn.Location = new System.Drawing.Point(this.tpxInternetConn.Location.X, this.tpxInternetConn.Location.Y - this.m_nLocYDiff);
						this.lblRtkServer.Location = new System.Drawing.Point(this.lblRtkServer.Location.X, this.lblRtkServer.Location.Y - this.m_nLocYDiff);
						this.cmbServer.Location = new System.Drawing.Point(this.cmbServer.Location.X, this.cmbServer.Location.Y - this.m_nLocYDiff);
						this.tpxRtkServer.Location = new System.Drawing.Point(this.tpxRtkServer.Location.X, this.tpxRtkServer.Location.Y - this.m_nLocYDiff);
						this.lblRtkDataFormat.Location = new System.Drawing.Point(this.lblRtkDataFormat.Location.X, this.lblRtkDataFormat.Location.Y - this.m_nLocYDiff);
						this.cmbRtkDataFormat.Location = new System.Drawing.Point(this.cmbRtkDataFormat.Location.X, this.cmbRtkDataFormat.Location.Y - this.m_nLocYDiff);
						this.lblNetworkType.Location = new System.Drawing.Point(this.lblNetworkType.Location.X, this.lblNetworkType.Location.Y - this.m_nLocYDiff);
						this.cmbNetworkType.Location = new System.Drawing.Point(this.cmbNetworkType.Location.X, this.cmbNetworkType.Location.Y - this.m_nLocYDiff);
						this.lblRefAntenna.Location = new System.Drawing.Point(this.lblRefAntenna.Location.X, this.lblRefAntenna.Location.Y - this.m_nLocYDiff);
						this.cmbRefAntenna.Location = new System.Drawing.Point(this.cmbRefAntenna.Location.X, this.cmbRefAntenna.Location.Y - this.m_nLocYDiff);
					}
				}
				else
				{
					this.lblDevice.Visible = true;
					this.cmbDevice.Visible = true;
					this.tpxDevice.Visible = true;
					this.lblDeviceType.Visible = true;
					this.cmbDeviceType.Visible = true;
					// The rows move back down only if they were moved up earlier. Continuing the
					// example, after a move up cmbInternetConn is at Y=10 and cmbDevice is still
					// at Y=10. The gap of 0 is not 30, so every row shifts down by 30 and the
					// spacing is restored.
					if (this.cmbInternetConn.Location.Y - this.cmbDevice.Location.Y != this.m_nLocYDiff)
					{
						this.lblInternetConn.Location = new System.Drawing.Point(this.lblInternetConn.Location.X, this.lblInternetConn.Location.Y + this.m_nLocYDiff);
						this.cmbInternetConn.Location = new System.Drawing.Point(this.cmbInternetConn.Location.X, this.cmbInternetConn.Location.Y + this.m_nLocYDiff);
						this.tpxInternetConn.Location = new System.Drawing.Point(this.tpxInternetConn.Location.X, this.tpxInternetConn.Location.Y + this.m_nLocYDiff);
						this.lblRtkServer.Location = new System.Drawing.Point(this.lblRtkServer.Location.X, this.lblRtkServer.Location.Y + this.m_nLocYDiff);
						this.cmbServer.Location = new System.Drawing.Point(this.cmbServer.Location.X, this.cmbServer.Location.Y + this.m_nLocYDiff);
						this.tpxRtkServer.Location = new System.Drawing.Point(this.tpxRtkServer.Location.X, this.tpxRtkServer.Location.Y + this.m_nLocYDiff);
						this.lblRtkDataFormat.Location = new System.Drawing.Point(this.lblRtkDataFormat.Location.X, this.lblRtkDataFormat.Location.Y + this.m_nLocYDiff);
						this.cmbRtkDataFormat.Location = new System.Drawing.Point(this.cmbRtkDataFormat.Location.X, this.cmbRtkDataFormat.Location.Y + this.m_nLocYDiff);
						this.lblNetworkType.Location = new System.Drawing.Point(this.lblNetworkType.Location.X, this.lblNetworkType.Location.Y + this.m_nLocYDiff);
						this.cmbNetworkType.Location = new System.Drawing.Point(this.cmbNetworkType.Location.X, this.cmbNetworkType.Location.Y + this.m_nLocYDiff);
						this.lblRefAntenna.Location = new System.Drawing.Point(this.lblRefAntenna.Location.X, this.lblRefAntenna.Location.Y + this.m_nLocYDiff);
						this.cmbRefAntenna.Location = new System.Drawing.Point(this.cmbRefAntenna.Location.X, this.cmbRefAntenna.Location.Y + this.m_nLocYDiff);
					}
					// A device without a link gets a new Bluetooth connection, and its type is set
					// to Smartphone. The cast to IMobilePhone assumes the device implements that
					// interface.
					if (device.DeviceConnection == null)
					{
						device.DeviceConnection = new ALRINOR.Zeno.GNSS.Realtime.BluetoothConnection();
						((ALRINOR.Zeno.Devices.IMobilePhone)device).DeviceType = ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceType.Smartphone;
					}
					ALRINOR.Zeno.GNSS.Realtime.IRealtimeDeviceConnection deviceConnection = device.DeviceConnection;
					ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceType deviceType = ((ALRINOR.Zeno.Devices.IMobilePhone)device).DeviceType;
					// Caches the current link in its matching field so that
					// cmbDevice_SelectedIndexChanged reuses this object. Setting SelectedItem
					// raises that handler, which assigns the same cached connection back to the
					// device.
					switch (deviceConnection.Type)
					{
					case ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceConnectionType.Bluetooth:
						this.m_bluetoothConnection = (ALRINOR.Zeno.GNSS.Realtime.BluetoothConnection)deviceConnection;
						this.cmbDevice.SelectedItem = ALRINOR.Zeno.GNSS.AppUtilities.GetDeviceConnectionTypeListItem(ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceConnectionType.Bluetooth, ALRINOR.Zeno.GNSS.Realtime.RealtimeProfileType.Client);
						break;
					case ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceConnectionType.MobilePhone:
						this.m_internalGSMConnection = (ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection)deviceConnection;
						this.cmbDevice.SelectedItem = ALRINOR.Zeno.GNSS.AppUtilities.GetDeviceConnectionTypeListItem(ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceConnectionType.MobilePhone, ALRINOR.Zeno.GNSS.Realtime.RealtimeProfileType.Client);
						break;
					}
					// Selecting the type raises cmbDeviceType_SelectedIndexChanged, which writes
					// the same value back to the device.
					this.cmbDeviceType.SelectedItem = ALRINOR.Zeno.GNSS.AppUtilities.GetRealtimeDeviceTypeListItem(deviceType);
				}
			}
			catch (System.Exception ex)
			{
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(ALRINOR.Zeno.Connections.Forms.InternetPropertiesWizardPage.log, ex);
			}
		}
		/// <summary>
		/// When pnlPage is placed in a host, sets the window title of the host's parent. Both
		/// levels are checked for null because the panel can be moved before it is placed in a
		/// dialog.
		/// </summary>
		private void pnlPage_ParentChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (this.pnlPage.Parent != null && this.pnlPage.Parent.Parent != null)
				{
					this.pnlPage.Parent.Parent.Text = ALRINOR.Zeno.SurveyEngines.Resource.IntConnSettings;
				}
			}
			catch (System.Exception)
			{
			}
		}
		/// <summary>
		/// Opens the properties dialog for the current device link: Bluetooth device selection, or
		/// PIN/PUK entry for the internal modem. A Port link opens nothing.
		/// </summary>
		private void tpxDevice_Click(object sender, System.EventArgs e)
		{
			try
			{
				ALRINOR.Zeno.Forms.EditPropertiesWizardDialog editPropertiesWizardDialog = null;
				ALRINOR.Zeno.GNSS.Realtime.IRealtimeDeviceConnection deviceConnection = this.m_rtProfile.Device.DeviceConnection;
				if (deviceConnection.Type != ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceConnectionType.Port)
				{
					if (deviceConnection.Type == ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceConnectionType.Bluetooth)
					{
						ALRINOR.Zeno.Wizards.Bluetooth.BTDevicesWizardPage bTDevicesWizardPage = new ALRINOR.Zeno.Wizards.Bluetooth.BTDevicesWizardPage();
						bTDevicesWizardPage.IsPropertyPage = true;
						// The nested page receives the same object array, so it edits the same
						// profile.
						bTDevicesWizardPage.SetObjects(this.m_arrObjects);
						editPropertiesWizardDialog = new ALRINOR.Zeno.Forms.EditPropertiesWizardDialog(bTDevicesWizardPage);
						editPropertiesWizardDialog.Text = ALRINOR.Zeno.SurveyEngines.Resource.BluetoothProperties;
						if (editPropertiesWizardDialog.Run() == System.Windows.Forms.DialogResult.OK)
						{
							// On OK, the cached Bluetooth connection is assigned back to the
							// device.
							this.m_rtProfile.Device.DeviceConnection = this.m_bluetoothConnection;
						}
					}
					else if (deviceConnection.Type == ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceConnectionType.MobilePhone)
					{
						// The current cursor is saved so the finally block can restore it even
						// when the early return below is taken.
						System.Windows.Forms.Cursor current = System.Windows.Forms.Cursor.Current;
						try
						{
							System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
							ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection internalGSMConnection = deviceConnection as ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection;
							// Querying the modem can be slow, which is why the wait cursor is
							// shown. If no PIN is required, the user is told the SIM is already
							// authenticated and no PIN dialog opens.
							if (!internalGSMConnection.IsPINRequired())
							{
								System.Windows.Forms.MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.SIMAuthenticated, ALRINOR.Zeno.SurveyEngines.Resource.PINAuthentication, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
								return;
							}
						}
						catch
						{
						}
						finally
						{
							System.Windows.Forms.Cursor.Current = current;
						}
						// Reached only when a PIN is required or when the query above throws,
						// because that exception is caught silently.
						ALRINOR.Zeno.Wizards.NewProfile.PinPukCodesWizardPage pinPukCodesWizardPage = new ALRINOR.Zeno.Wizards.NewProfile.PinPukCodesWizardPage();
						pinPukCodesWizardPage.SetObjects(this.m_arrObjects);
						editPropertiesWizardDialog = new ALRINOR.Zeno.Forms.EditPropertiesWizardDialog(pinPukCodesWizardPage);
						editPropertiesWizardDialog.Text = ALRINOR.Zeno.SurveyEngines.Resource.PinPukCode;
						if (editPropertiesWizardDialog.Run() == System.Windows.Forms.DialogResult.OK)
						{
							// The codes entered on the first page are copied to a result page,
							// which is never shown. Deactivate(Next) is called on it directly, and
							// SIMStatus is read afterwards.
							ALRINOR.Zeno.Wizards.NewProfile.PinPukResultWizardPage pinPukResultWizardPage = new ALRINOR.Zeno.Wizards.NewProfile.PinPukResultWizardPage();
							pinPukResultWizardPage.UnlockSIMCard = pinPukCodesWizardPage.UnlockSIMCard;
							pinPukResultWizardPage.PIN = pinPukCodesWizardPage.PIN;
							pinPukResultWizardPage.PUK = pinPukCodesWizardPage.PUK;
							pinPukResultWizardPage.SetObjects(this.m_arrObjects);
							pinPukResultWizardPage.Deactivate(PageNavigationType.Next);
							// Any outcome other than Ready, PINSuccess or PUKSuccess shows the
							// result page's status message as a warning. The three success states
							// show nothing.
							if (pinPukResultWizardPage.SIMStatus != ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection.SIMAuthenticationStatus.Ready && pinPukResultWizardPage.SIMStatus != ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection.SIMAuthenticationStatus.PINSuccess && pinPukResultWizardPage.SIMStatus != ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection.SIMAuthenticationStatus.PUKSuccess)
							{
								System.Windows.Forms.MessageBox.Show(pinPukResultWizardPage.SIMStatusMessage, ALRINOR.Zeno.SurveyEngines.Resource.PINAuthentication, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
							}
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(ALRINOR.Zeno.Connections.Forms.InternetPropertiesWizardPage.log, ex);
			}
		}
		/// <summary>
		/// Edits a clone of the source connection, so cancelling the dialog leaves the profile
		/// untouched.
		/// </summary>
		private void tpxInternetConn_Click(object sender, System.EventArgs e)
		{
			try
			{
				ALRINOR.Zeno.GNSS.Realtime.IRealtimeDevice device = this.m_rtProfile.Device;
				ALRINOR.Zeno.GNSS.Realtime.InternetConnection internetConnection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)device.SourceConnection;
				ALRINOR.Zeno.Forms.EditPropertiesWizardDialog editPropertiesWizardDialog = null;
				InternetConnectionPropertiesWizardPage internetConnectionPropertiesWizardPage = new InternetConnectionPropertiesWizardPage();
				ALRINOR.Zeno.GNSS.Realtime.InternetConnection sourceConnection = null;
				// The clone is taken through the concrete type that matches ConnectionType. If no
				// branch matches, sourceConnection stays null when it is handed to the page.
				if (internetConnection.ConnectionType == ALRINOR.Zeno.Devices.InternetConnectionType.GPRS)
				{
					sourceConnection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)((ALRINOR.Zeno.GNSS.Realtime.InternetConnectionAPN)internetConnection).Clone();
				}
				else if (internetConnection.ConnectionType == ALRINOR.Zeno.Devices.InternetConnectionType.DialUp)
				{
					sourceConnection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)((ALRINOR.Zeno.GNSS.Realtime.InternetConnectionDialUp)internetConnection).Clone();
				}
				else if (internetConnection.ConnectionType == ALRINOR.Zeno.Devices.InternetConnectionType.Active)
				{
					sourceConnection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)((ALRINOR.Zeno.GNSS.Realtime.InternetConnectionActive)internetConnection).Clone();
				}
				internetConnectionPropertiesWizardPage.SourceConnection = sourceConnection;
				editPropertiesWizardDialog = new ALRINOR.Zeno.Forms.EditPropertiesWizardDialog(internetConnectionPropertiesWizardPage);
				editPropertiesWizardDialog.Text = ALRINOR.Zeno.SurveyEngines.Resource.ConnectionProperties;
				if (editPropertiesWizardDialog.Run() == System.Windows.Forms.DialogResult.OK)
				{
					// Server and data format are copied from the old connection because this
					// page's own combos own those values, and they must survive the replacement.
					ALRINOR.Zeno.GNSS.Realtime.InternetConnection editedConnection = internetConnectionPropertiesWizardPage.SourceConnection;
					editedConnection.Server = internetConnection.Server;
					editedConnection.RealtimeCorrectionSettings.DataFormat = internetConnection.RealtimeCorrectionSettings.DataFormat;
					device.SourceConnection = editedConnection;
					// The combo is re-synced from the new object's runtime type. SetUIProperties
					// then redoes the layout, because the kind may have changed to or from Active.
					if (device.SourceConnection is ALRINOR.Zeno.GNSS.Realtime.InternetConnectionDialUp)
					{
						this.cmbInternetConn.SelectedItem = this.GetInternetConnectionTypeListItem(ALRINOR.Zeno.Devices.InternetConnectionType.DialUp);
					}
					else if (device.SourceConnection is ALRINOR.Zeno.GNSS.Realtime.InternetConnectionAPN)
					{
						this.cmbInternetConn.SelectedItem = this.GetInternetConnectionTypeListItem(ALRINOR.Zeno.Devices.InternetConnectionType.GPRS);
					}
					else if (device.SourceConnection is ALRINOR.Zeno.GNSS.Realtime.InternetConnectionActive)
					{
						this.cmbInternetConn.SelectedItem = this.GetInternetConnectionTypeListItem(ALRINOR.Zeno.Devices.InternetConnectionType.Active);
					}
					this.SetUIProperties();
				}
			}
			catch (System.Exception ex)
			{
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(ALRINOR.Zeno.Connections.Forms.InternetPropertiesWizardPage.log, ex);
			}
		}
		/// <summary>
		/// Edits a clone of the selected server, so the original server and its combo entry stay
		/// unchanged if the dialog is cancelled.
		/// </summary>
		private void tpxServer_Click(object sender, System.EventArgs e)
		{
			try
			{
				ALRINOR.Zeno.GNSS.Realtime.RealtimeDataServer realtimeDataServer = (ALRINOR.Zeno.GNSS.Realtime.RealtimeDataServer)this.cmbServer.SelectedItem;
				ALRINOR.Zeno.GNSS.Realtime.RealtimeDataServer server = (ALRINOR.Zeno.GNSS.Realtime.RealtimeDataServer)realtimeDataServer.Clone();
				RTKServerPropertiesWizardPage rTKServerPropertiesWizardPage = new RTKServerPropertiesWizardPage();
				object[] objects = new object[]
				{
					this.m_rtProfile
				};
				rTKServerPropertiesWizardPage.SetObjects(objects);
				// The page is given the profile's current source connection.
				ALRINOR.Zeno.GNSS.Realtime.InternetConnection internetConnection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)this.m_rtProfile.Device.SourceConnection;
				// The connection's own mountpoint wins; the server's default is used only when the
				// connection has an empty or null mountpoint.
				string mountpointID = (!string.IsNullOrEmpty(internetConnection.MountpointID)) ? internetConnection.MountpointID : server.MountpointID;
				rTKServerPropertiesWizardPage.MountpointID = mountpointID;
				rTKServerPropertiesWizardPage.Server = server;
				ALRINOR.Zeno.Forms.EditPropertiesWizardDialog editPropertiesWizardDialog = new ALRINOR.Zeno.Forms.EditPropertiesWizardDialog(rTKServerPropertiesWizardPage);
				editPropertiesWizardDialog.Text = ALRINOR.Zeno.SurveyEngines.Resource.RealtimeServerProperties;
				if (editPropertiesWizardDialog.Run() == System.Windows.Forms.DialogResult.OK)
				{
					internetConnection.Server = server;
					internetConnection.MountpointID = rTKServerPropertiesWizardPage.MountpointID;
					// The edited clone replaces the old entry at the same index so the list order
					// stays the same. Selecting it raises cmbServer_SelectedIndexChanged, which
					// writes the server to the connection again. The manager is updated using the
					// ID of the server before editing.
					int selectedIndex = this.cmbServer.SelectedIndex;
					this.cmbServer.Items.RemoveAt(selectedIndex);
					this.cmbServer.Items.Insert(selectedIndex, server);
					this.cmbServer.SelectedItem = server;
					this.m_rtDataServerManager.UpdateServer(realtimeDataServer.ID, server);
				}
			}
			catch (System.Exception ex)
			{
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(ALRINOR.Zeno.Connections.Forms.InternetPropertiesWizardPage.log, ex);
			}
		}
		/// <summary>
		/// Attaches the cached connection for the chosen link kind to the profile's device,
		/// creating it on first use. Both Bluetooth and mobile phone re-enable the device type
		/// combo.
		/// </summary>
		private void cmbDevice_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Throws InvalidCastException, which is then logged, if the selected item is not
				// an EnumListItem.
				ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceConnectionType deviceConnectionTypeEnumValue = ALRINOR.Zeno.GNSS.AppUtilities.GetDeviceConnectionTypeEnumValue((ALRINOR.Zeno.GNSS.EnumListItem)this.cmbDevice.SelectedItem);
				if (deviceConnectionTypeEnumValue == ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceConnectionType.Port)
				{
					if (this.m_comPortConnection == null)
					{
						this.m_comPortConnection = new ALRINOR.Zeno.Ports.ComPortConnection();
					}
					this.m_rtProfile.Device.DeviceConnection = (ALRINOR.Zeno.GNSS.Realtime.IRealtimeDeviceConnection)this.m_comPortConnection;
				}
				else if (deviceConnectionTypeEnumValue == ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceConnectionType.Bluetooth)
				{
					if (this.m_bluetoothConnection == null)
					{
						this.m_bluetoothConnection = new ALRINOR.Zeno.GNSS.Realtime.BluetoothConnection();
					}
					this.m_rtProfile.Device.DeviceConnection = this.m_bluetoothConnection;
					this.cmbDeviceType.Enabled = true;
				}
				else if (deviceConnectionTypeEnumValue == ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceConnectionType.MobilePhone)
				{
					if (this.m_internalGSMConnection == null)
					{
						this.m_internalGSMConnection = new ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection();
					}
					this.m_rtProfile.Device.DeviceConnection = this.m_internalGSMConnection;
					ALRINOR.Zeno.GNSS.Realtime.InternetConnection internetConnection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)this.m_rtProfile.Device.SourceConnection;
					// For the internal modem, the device type shown is taken from the internet
					// connection's DeviceType rather than from the device.
					this.cmbDeviceType.SelectedItem = ALRINOR.Zeno.GNSS.AppUtilities.GetRealtimeDeviceTypeListItem(internetConnection.DeviceType);
					this.cmbDeviceType.Enabled = true;
				}
			}
			catch (System.Exception ex)
			{
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(ALRINOR.Zeno.Connections.Forms.InternetPropertiesWizardPage.log, ex);
			}
		}
		/// <summary>
		/// Writes the chosen device type to the device through IMobilePhone; a device that does not
		/// implement that interface causes a logged cast failure.
		/// </summary>
		private void cmbDeviceType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				((ALRINOR.Zeno.Devices.IMobilePhone)this.m_rtProfile.Device).DeviceType = ALRINOR.Zeno.GNSS.AppUtilities.GetRealtimeDeviceTypeEnumValue((ALRINOR.Zeno.GNSS.EnumListItem)this.cmbDeviceType.SelectedItem);
			}
			catch (System.Exception ex)
			{
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(ALRINOR.Zeno.Connections.Forms.InternetPropertiesWizardPage.log, ex);
			}
		}
		/// <summary>
		/// Keeps the connection's server in step with the combo; the edit flow in tpxServer_Click
		/// also passes through here.
		/// </summary>
		private void cmbServer_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				ALRINOR.Zeno.GNSS.Realtime.RealtimeDataServer server = (ALRINOR.Zeno.GNSS.Realtime.RealtimeDataServer)this.cmbServer.SelectedItem;
				ALRINOR.Zeno.GNSS.Realtime.InternetConnection internetConnection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)this.m_rtProfile.Device.SourceConnection;
				internetConnection.Server = server;
			}
			catch (System.Exception ex)
			{
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(ALRINOR.Zeno.Connections.Forms.InternetPropertiesWizardPage.log, ex);
			}
		}
		/// <summary>
		/// Stores the format on the correction settings. NtripV2 brings in the Automatic antenna
		/// and Auto network entries and selects them. Any other format removes both entries and
		/// falls back to the first remaining item when the removal cleared the selection.
		/// </summary>
		private void cmbRtkDataFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				ALRINOR.Zeno.GNSS.Realtime.InternetConnection internetConnection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)this.m_rtProfile.Device.SourceConnection;
				ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat rTKDataFormatEnumValue = ALRINOR.Zeno.GNSS.AppUtilities.GetRTKDataFormatEnumValue((ALRINOR.Zeno.GNSS.EnumListItem)this.cmbRtkDataFormat.SelectedItem);
				internetConnection.RealtimeCorrectionSettings.DataFormat = rTKDataFormatEnumValue;
				if (rTKDataFormatEnumValue == ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.NtripV2)
				{
					if (!this.cmbRefAntenna.Items.Contains(this.m_lstItemAutomatic))
					{
						// Inserting at index 0 keeps the Automatic entry first, where SetUIValues
						// originally placed it.
						this.cmbRefAntenna.Items.Insert(0, this.m_lstItemAutomatic);
					}
					// Setting these selections raises the antenna and network type handlers, which
					// store the empty antenna name and the Auto network type.
					this.cmbRefAntenna.SelectedItem = this.m_lstItemAutomatic;
					if (!this.cmbNetworkType.Items.Contains(this.m_enItemNetTypeAuto))
					{
						this.cmbNetworkType.Items.Insert(0, this.m_enItemNetTypeAuto);
					}
					this.cmbNetworkType.SelectedItem = this.m_enItemNetTypeAuto;
				}
				else if (rTKDataFormatEnumValue != ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.NtripV2)
				{
					if (this.cmbRefAntenna.Items.Contains(this.m_lstItemAutomatic))
					{
						this.cmbRefAntenna.Items.Remove(this.m_lstItemAutomatic);
					}
					// Removing the selected item leaves SelectedIndex at -1, so the first
					// remaining item is chosen to keep a valid value in the settings.
					if (this.cmbRefAntenna.SelectedIndex < 0)
					{
						this.cmbRefAntenna.SelectedIndex = 0;
					}
					if (this.cmbNetworkType.Items.Contains(this.m_enItemNetTypeAuto))
					{
						this.cmbNetworkType.Items.Remove(this.m_enItemNetTypeAuto);
					}
					if (this.cmbNetworkType.SelectedIndex < 0)
					{
						this.cmbNetworkType.SelectedIndex = 0;
					}
				}
			}
			catch (System.Exception ex)
			{
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(ALRINOR.Zeno.Connections.Forms.InternetPropertiesWizardPage.log, ex);
			}
		}
		/// <summary>
		/// Stores the chosen network type on the connection's correction settings.
		/// </summary>
		private void cmbNetworkType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				ALRINOR.Zeno.GNSS.Realtime.InternetConnection internetConnection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)this.m_rtProfile.Device.SourceConnection;
				internetConnection.RealtimeCorrectionSettings.NetworkType = ALRINOR.Zeno.GNSS.AppUtilities.GetRTKNetworkTypeEnumValue((ALRINOR.Zeno.GNSS.EnumListItem)this.cmbNetworkType.SelectedItem);
			}
			catch (System.Exception ex)
			{
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(ALRINOR.Zeno.Connections.Forms.InternetPropertiesWizardPage.log, ex);
			}
		}
		/// <summary>
		/// The name is cleared first, so "Automatic" or any entry whose value is not an
		/// IGNSSAntenna leaves ReferenceAntennaName empty.
		/// </summary>
		private void cmbRefAntenna_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				ALRINOR.Zeno.GNSS.Realtime.InternetConnection internetConnection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)this.m_rtProfile.Device.SourceConnection;
				internetConnection.RealtimeCorrectionSettings.ReferenceAntennaName = "";
				ALRINOR.Zeno.GNSS.ListItem listItem = (ALRINOR.Zeno.GNSS.ListItem)this.cmbRefAntenna.SelectedItem;
				ALRINOR.Zeno.GNSS.IGNSSAntenna iGNSSAntenna = listItem.Value as ALRINOR.Zeno.GNSS.IGNSSAntenna;
				if (iGNSSAntenna != null)
				{
					internetConnection.RealtimeCorrectionSettings.ReferenceAntennaName = iGNSSAntenna.Name;
				}
			}
			catch (System.Exception ex)
			{
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(ALRINOR.Zeno.Connections.Forms.InternetPropertiesWizardPage.log, ex);
			}
		}
		/// <summary>
		/// This page reports no owning wizard, consistent with HasWizard returning false.
		/// </summary>
		public IWizard Wizard
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// Returns the handle of pnlPage rather than of the Form, because the panel is what the
		/// host displays.
		/// </summary>
		public System.IntPtr WindowHandle
		{
			get
			{
				return this.pnlPage.Handle;
			}
		}
		/// <summary>
		/// Moving pnlPage into the host raises pnlPage_ParentChanged, which sets the host's title.
		/// </summary>
		public System.Windows.Forms.Control Parent
		{
			set
			{
				this.pnlPage.Parent = value;
			}
		}
		public bool HasWizard()
		{
			return false;
		}
		/// <summary>
		/// Takes the profile from the object array and loads its values into the controls. The
		/// connection type is selected from the runtime class, then SetUIProperties lays out the
		/// page, and then server, data format, network type and antenna are selected in that order.
		/// Network type and antenna must come after data format, because the data format handler
		/// adds or removes the automatic entries and changes their selection.
		/// </summary>
		public void SetObjects(object[] arrObject)
		{
			try
			{
				this.m_arrObjects = arrObject;
				// Every IRealtimeProfile in the array is processed in turn, so when there are
				// several, the last one ends up in m_rtProfile and on screen.
				for (int i = 0; i < this.m_arrObjects.Length; i++)
				{
					object obj = this.m_arrObjects[i];
					if (obj is ALRINOR.Zeno.GNSS.Realtime.IRealtimeProfile)
					{
						this.m_rtProfile = (ALRINOR.Zeno.GNSS.Realtime.IRealtimeProfile)obj;
						ALRINOR.Zeno.GNSS.Realtime.IRealtimeDevice device = this.m_rtProfile.Device;
						ALRINOR.Zeno.GNSS.Realtime.InternetConnection internetConnection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)device.SourceConnection;
						if (internetConnection is ALRINOR.Zeno.GNSS.Realtime.InternetConnectionDialUp)
						{
							this.cmbInternetConn.SelectedItem = this.GetInternetConnectionTypeListItem(ALRINOR.Zeno.Devices.InternetConnectionType.DialUp);
						}
						else if (internetConnection is ALRINOR.Zeno.GNSS.Realtime.InternetConnectionAPN)
						{
							this.cmbInternetConn.SelectedItem = this.GetInternetConnectionTypeListItem(ALRINOR.Zeno.Devices.InternetConnectionType.GPRS);
						}
						else if (internetConnection is ALRINOR.Zeno.GNSS.Realtime.InternetConnectionActive)
						{
							this.cmbInternetConn.SelectedItem = this.GetInternetConnectionTypeListItem(ALRINOR.Zeno.Devices.InternetConnectionType.Active);
						}
						this.SetUIProperties();
						// Setting SelectedItem raises cmbServer_SelectedIndexChanged, which
						// assigns the server back to the connection; the same echo happens for the
						// three selections that follow.
						this.cmbServer.SelectedItem = internetConnection.Server;
						ALRINOR.Zeno.GNSS.Realtime.IRealtimeCorrectionSettings realtimeCorrectionSettings = internetConnection.RealtimeCorrectionSettings;
						ALRINOR.Zeno.GNSS.Realtime.RTKNetworkType networkType = realtimeCorrectionSettings.NetworkType;
						string referenceAntennaName = realtimeCorrectionSettings.ReferenceAntennaName;
						this.cmbRtkDataFormat.SelectedItem = ALRINOR.Zeno.GNSS.AppUtilities.GetRTKDataFormatListItem(realtimeCorrectionSettings.DataFormat);
						this.cmbNetworkType.SelectedItem = ALRINOR.Zeno.GNSS.AppUtilities.GetRTKNetworkTypeListItem(networkType);
						this.cmbRefAntenna.SelectedItem = ALRINOR.Zeno.GNSS.AppUtilities.GetReferenceAntennaListItem(referenceAntennaName);
					}
				}
			}
			catch (System.Exception ex)
			{
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(ALRINOR.Zeno.Connections.Forms.InternetPropertiesWizardPage.log, ex);
			}
		}
		public void Activate()
		{
		}
		/// <summary>
		/// Always returns true, so navigating away from this page is never blocked. Changes were
		/// already written to the profile by the handlers.
		/// </summary>
		public bool Deactivate(PageNavigationType eType)
		{
			return true;
		}
		/// <summary>
		/// Disposes the designer component container along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Designer-generated setup. Positions and text come from the form's resources, and the
		/// selection and click handlers are wired here. cmbInternetConn has no selection handler;
		/// this page sets its selection only to mirror the connection's type.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ALRINOR.Zeno.Connections.Forms.InternetPropertiesWizardPage));
			this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
			this.cmbNetworkType = new System.Windows.Forms.ComboBox();
			this.lblNetworkType = new System.Windows.Forms.Label();
			this.cmbRefAntenna = new System.Windows.Forms.ComboBox();
			this.lblRefAntenna = new System.Windows.Forms.Label();
			this.tpxRtkServer = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
			this.tpxInternetConn = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
			this.tpxDevice = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
			this.cmbDeviceType = new System.Windows.Forms.ComboBox();
			this.lblDeviceType = new System.Windows.Forms.Label();
			this.cmbRtkDataFormat = new System.Windows.Forms.ComboBox();
			this.cmbServer = new System.Windows.Forms.ComboBox();
			this.cmbInternetConn = new System.Windows.Forms.ComboBox();
			this.cmbDevice = new System.Windows.Forms.ComboBox();
			this.lblRtkDataFormat = new System.Windows.Forms.Label();
			this.lblRtkServer = new System.Windows.Forms.Label();
			this.lblInternetConn = new System.Windows.Forms.Label();
			this.lblDevice = new System.Windows.Forms.Label();
			this.pnlPage.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.pnlPage, "pnlPage");
			this.pnlPage.Controls.Add(this.cmbNetworkType);
			this.pnlPage.Controls.Add(this.lblNetworkType);
			this.pnlPage.Controls.Add(this.cmbRefAntenna);
			this.pnlPage.Controls.Add(this.lblRefAntenna);
			this.pnlPage.Controls.Add(this.tpxRtkServer);
			this.pnlPage.Controls.Add(this.tpxInternetConn);
			this.pnlPage.Controls.Add(this.tpxDevice);
			this.pnlPage.Controls.Add(this.cmbDeviceType);
			this.pnlPage.Controls.Add(this.lblDeviceType);
			this.pnlPage.Controls.Add(this.cmbRtkDataFormat);
			this.pnlPage.Controls.Add(this.cmbServer);
			this.pnlPage.Controls.Add(this.cmbInternetConn);
			this.pnlPage.Controls.Add(this.cmbDevice);
			this.pnlPage.Controls.Add(this.lblRtkDataFormat);
			this.pnlPage.Controls.Add(this.lblRtkServer);
			this.pnlPage.Controls.Add(this.lblInternetConn);
			this.pnlPage.Controls.Add(this.lblDevice);
			this.pnlPage.Name = "pnlPage";
			this.pnlPage.ParentChanged += new System.EventHandler(this.pnlPage_ParentChanged);
			componentResourceManager.ApplyResources(this.cmbNetworkType, "cmbNetworkType");
			this.cmbNetworkType.Name = "cmbNetworkType";
			this.cmbNetworkType.SelectedIndexChanged += new System.EventHandler(this.cmbNetworkType_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.lblNetworkType, "lblNetworkType");
			this.lblNetworkType.Name = "lblNetworkType";
			componentResourceManager.ApplyResources(this.cmbRefAntenna, "cmbRefAntenna");
			this.cmbRefAntenna.Name = "cmbRefAntenna";
			this.cmbRefAntenna.SelectedIndexChanged += new System.EventHandler(this.cmbRefAntenna_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.lblRefAntenna, "lblRefAntenna");
			this.lblRefAntenna.Name = "lblRefAntenna";
			componentResourceManager.ApplyResources(this.tpxRtkServer, "tpxRtkServer");
			this.tpxRtkServer.Name = "tpxRtkServer";
			this.tpxRtkServer.Click += new System.EventHandler(this.tpxServer_Click);
			componentResourceManager.ApplyResources(this.tpxInternetConn, "tpxInternetConn");
			this.tpxInternetConn.Name = "tpxInternetConn";
			this.tpxInternetConn.Click += new System.EventHandler(this.tpxInternetConn_Click);
			componentResourceManager.ApplyResources(this.tpxDevice, "tpxDevice");
			this.tpxDevice.Name = "tpxDevice";
			this.tpxDevice.Click += new System.EventHandler(this.tpxDevice_Click);
			componentResourceManager.ApplyResources(this.cmbDeviceType, "cmbDeviceType");
			this.cmbDeviceType.Name = "cmbDeviceType";
			this.cmbDeviceType.SelectedIndexChanged += new System.EventHandler(this.cmbDeviceType_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.lblDeviceType, "lblDeviceType");
			this.lblDeviceType.Name = "lblDeviceType";
			componentResourceManager.ApplyResources(this.cmbRtkDataFormat, "cmbRtkDataFormat");
			this.cmbRtkDataFormat.Name = "cmbRtkDataFormat";
			this.cmbRtkDataFormat.SelectedIndexChanged += new System.EventHandler(this.cmbRtkDataFormat_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.cmbServer, "cmbServer");
			this.cmbServer.Name = "cmbServer";
			this.cmbServer.SelectedIndexChanged += new System.EventHandler(this.cmbServer_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.cmbInternetConn, "cmbInternetConn");
			this.cmbInternetConn.Name = "cmbInternetConn";
			componentResourceManager.ApplyResources(this.cmbDevice, "cmbDevice");
			this.cmbDevice.Name = "cmbDevice";
			this.cmbDevice.SelectedIndexChanged += new System.EventHandler(this.cmbDevice_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.lblRtkDataFormat, "lblRtkDataFormat");
			this.lblRtkDataFormat.Name = "lblRtkDataFormat";
			componentResourceManager.ApplyResources(this.lblRtkServer, "lblRtkServer");
			this.lblRtkServer.Name = "lblRtkServer";
			componentResourceManager.ApplyResources(this.lblInternetConn, "lblInternetConn");
			this.lblInternetConn.Name = "lblInternetConn";
			componentResourceManager.ApplyResources(this.lblDevice, "lblDevice");
			this.lblDevice.Name = "lblDevice";
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			componentResourceManager.ApplyResources(this, "$this");
			base.Controls.Add(this.pnlPage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.Name = "InternetPropertiesWizardPage";
			this.pnlPage.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
