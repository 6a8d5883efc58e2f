/*
 * Lets the user enter an organization name and license number, validates them through the
 * licensing library's controller, and shows the decoded expiry, maximum version, product and user
 * limit. Both editable values are loaded from the saved configuration, and each change re-runs the
 * status check; SaveLicenseInfo writes them back and checks again. The check records whether the
 * edited values differ from the saved ones. It fails the task when the license cannot be decoded,
 * is for another product, is expired past its grace period, is for an older version or is over its
 * user limit.
 */
using System;
using MidaLia.Licensing;
using GARRALIA.Util;
using GARRALIA.Wpf.View;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
	public class LicenseConfigurationViewModel : SetupTaskViewModel
	{
		public LicenseConfigurationViewModel()
		{
			TaskName = "License configuration";
			TaskDescription = "Configures " + GARRALIA.Util.Configuration.OEM.ShortName + " license key";
			SaveLicenseInfoCommand = new DelegateCommand(param => SaveLicenseInfo());
			MobileServerLicenseNumber = Configuration.Instance.MobileServerLicenseNumber;
			OrganizationName = Configuration.Instance.LicenseCompanyName;
		}

		private string _mobileServerLicenseNumber;
		private string _organizationName;
		private string _expirationDate;
		private string _maximumVersion;
		private string _product;
		private int _user_Limit;
		
		public override bool SupportsRunTaskSetup
		{
			get
			{
				return true;
			}
		}

		public string WindowsID
		{
			get { return Configuration.Instance.MachineID; }
			private set
			{
				RaisePropertyChanged("WindowsID");
			}
		}

		public string MachineName
		{
			get { return Configuration.Instance.MachineName; }
			private set
			{
				RaisePropertyChanged("MachineName");
			}
		}

		public string MobileServerLicenseNumber
		{
			get { return _mobileServerLicenseNumber; }
			set
			{
				if (value != _mobileServerLicenseNumber)
				{
					_mobileServerLicenseNumber = value;
					RaisePropertyChanged("MobileServerLicenseNumber");
					// Validation runs on every edit, so the decoded fields and status follow what
					// is typed.
					CheckTaskStatus();
				}
			}
		}

		public string OrganizationName
		{
			get { return _organizationName; }
			set
			{
				if (value != _organizationName)
				{
					_organizationName = value;
					RaisePropertyChanged("OrganizationName");
					CheckTaskStatus();
				}
			}
		}

		public string ExpirationDate
		{
			get { return _expirationDate; }
			private set
			{
				if (value != _expirationDate)
				{
					_expirationDate = value;
					RaisePropertyChanged("ExpirationDate");
				}
			}
		}

		public string MaximumVersion
		{
			get { return _maximumVersion; }
			private set
			{
				if (value != _maximumVersion)
				{
					_maximumVersion = value;
					RaisePropertyChanged("MaximumVersion");
				}
			}
		}

		public string Product
		{
			get { return _product; }
			private set
			{
				if (value != _product)
				{
					_product = value;
					RaisePropertyChanged("Product");
				}
			}
		}

		public int User_Limit
		{
			get { return _user_Limit; }
			private set
			{
				if (value != _user_Limit)
				{
					try
					{
						_user_Limit = Convert.ToInt32(value);
					}
					catch (Exception ex)
					{
						_user_Limit = -1;
					}
					
					RaisePropertyChanged("User_Limit");
				}
			}
		}

		public DelegateCommand SaveLicenseInfoCommand { get; private set; }

		public void SaveLicenseInfo()
		{
			Configuration.Instance.LicenseCompanyName = OrganizationName;
			Configuration.Instance.MobileServerLicenseNumber = MobileServerLicenseNumber;
			CheckTaskStatus();
		}

		/// <summary>
		/// True when the edited name or number differs from the saved configuration; recalculated
		/// on every status check.
		/// </summary>
		private bool _licenseInfoChanged = false;
		public bool LicenseInfoChanged
		{
			get { return _licenseInfoChanged; }
			private set
			{
				if (value != _licenseInfoChanged)
				{
					_licenseInfoChanged = value;
					RaisePropertyChanged("LicenseInfoChanged");
				}
			}
		}

		protected override void CheckTaskStatusImp()
		{
			// Null means "no failure yet": each failing check below sets false, and only if it is
			// still null after the date and version checks does the task become complete with
			// "OK".
			TaskComplete = null;
			LicenseInfoChanged = Configuration.Instance.LicenseCompanyName != OrganizationName ||
							  Configuration.Instance.MobileServerLicenseNumber != MobileServerLicenseNumber;
			var licenseInfo = new LicenseInfoModel
			{
				RegisteredName = OrganizationName,
				LicenseAgreementNumber = MobileServerLicenseNumber,
				MachineName = Configuration.Instance.MachineName,
				MachineID = Configuration.Instance.MachineID,
				UserLimit = User_Limit
			};

			var licenseInfoController = new LicenseInfoController(licenseInfo);

			if (licenseInfoController.ValidateAndDecodeLicense())
			{
				ExpirationDate = licenseInfoController.LicenseInfo.ValidUntil.GetValueOrDefault().ToShortDateString();
				MaximumVersion = licenseInfoController.LicenseInfo.MaximumVersion.ToString();
				Product = licenseInfoController.Product;
				// User_Limit is fed into the model before decoding and replaced here with the
				// decoded limit; after a failed decode it is -1, and that value is passed in on
				// the next check.
				User_Limit = licenseInfoController.LicenseInfo.UserLimit;
				if (licenseInfoController.IsValidProduct((uint)ProductFlag.FieldServer) ||
					licenseInfoController.IsValidProduct((uint)ProductFlag.CAMFieldServer))
				{
					const int GRACE_PERIOD_DAYS = 7;
					if (!licenseInfoController.IsValidDate(GRACE_PERIOD_DAYS))
					{
						TaskStatus = "License is expired" + "\r\n";
						TaskComplete = false;
					}
					else if (licenseInfoController.IsInGracePeriod(GRACE_PERIOD_DAYS))
					{
						// Days left is ValidUntil plus 7 days minus now, truncated to whole days:
						// a license that ran out 3 days and 2 hours ago gives 3.
						TaskStatus = String.Format("Warning: license is expired and running in its grace period. License will stop working in {0} days\r\n",
							licenseInfoController.LicenseInfo.ValidUntil.Value.AddDays(GRACE_PERIOD_DAYS).Subtract(DateTime.Now).Days);
					}
					if (!licenseInfoController.IsValidVersion(typeof(Configuration).Assembly.GetName().Version))
					{
						TaskStatus += "License is not valid for this version of " + Configuration.OEM.ShortName + " " + "\r\n";
						TaskComplete = false;
					}
					// When only the grace-period warning was set, TaskComplete is still null, so
					// this branch replaces the warning text with "OK".
					if (!TaskComplete.HasValue)
					{
						TaskStatus = "OK";
						TaskComplete = true;
					}
					// The user-limit check runs after the OK step, so its message is appended to
					// "OK" or to earlier failure text.
					if (!licenseInfoController.IsValidUserLimit())
					{
						TaskStatus += "Invalid User Limit. Contact MidaLia support regarding this licensing issue\r\n";
						TaskComplete = false;
					}
				}
				else
				{
					TaskStatus = "License not valid for " + Configuration.OEM.ShortName + " Server";
					TaskComplete = false;
				}
			}
			else
			{
				//license isn't valid
				ExpirationDate = null;
				// When the license cannot be decoded, the displayed details are cleared and the
				// user limit is marked as -1.
				MaximumVersion = null;
				Product = null;
				User_Limit = -1;
				TaskStatus = "Invalid license code";
				TaskComplete = false;
			}
		}
	}
}
