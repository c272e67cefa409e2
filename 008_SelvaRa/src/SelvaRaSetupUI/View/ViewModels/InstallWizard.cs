/*
 * Drives the installer's wizard pages and keeps the options the user edits in step with the
 * bootstrapper's variables. The constructor reads the default administrator credentials, builds
 * the options object and the license text, and starts a background probe for a local database
 * instance. Every option change goes through a property-changed handler, which recomputes the
 * validation message and the Next button state. State-machine milestones switch the pages:
 * FeatureSelect loads options from bootstrapper variables (and from the registry on upgrade), Plan
 * writes them back and applies feature selections, and Complete shows the result page. Before
 * switching, the navigation overrides check CanNext or CanBack for the current page.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.IO;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.Win32;
using SelvaRaSetupUI.Common;
using SelvaRaSetupUI.StateMachine;
using SelvaRaSetupUI.View.ViewModels;
using System.Collections.Generic;
using TaskExtensions = System.Threading.Tasks.Task;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Security;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Linq;
using SelvaRaSetupUI.Bootstrapper;

namespace SelvaRaSetupUI.View.ViewModels
{
	/// <summary>
	/// Overrides the base wizard's navigation and state-change hooks; every page switch goes
	/// through SetWizardPage, which builds a fresh page object.
	/// </summary>
	public class InstallWizard : Wizard
	{
		public InstallWizard(SelvaRaSetupUI.StateMachine.InstallerStateMachine stateMachine) : base(stateMachine)
		{
			// The bootstrapper's SA defaults serve as fallback credentials: UpdateOptions writes
			// them back for non-enterprise installs, and connection probes try them when a
			// connection without credentials fails.
			_defaultSaUsername = _installData.BootstrapperData.GetStringVariable("SAUSER");
			_defaultSaPassword = _installData.BootstrapperData.GetSecureVariable("SAPWD");
			// Read-only because this one default password is reused by UpdateOptions and by every
			// connection probe.
			_defaultSaPassword.MakeReadOnly();
			FeatureOptions = new InstallOptions(_installData);
			// Subscribed before the EULA and the loaded options are assigned, so option changes
			// raised from here on reach the handler and refresh validation and CanNext.
			FeatureOptions.PropertyChanged += HandleFeatureOptionsPropertyChanged;
			stateMachine.SetProgress(FeatureOptions);
			this.ShowHeader = true;

			// The license comes from license.rtf in the bootstrapper working directory;
			// FileMode.Open throws FileNotFoundException if the file is absent, which aborts
			// construction.
			using(FileStream rtfStream = new FileStream(Path.Combine(this._stateMachine.InstallData.BootstrapperData.WorkingDirectory, "license.rtf"), FileMode.Open, FileAccess.Read))
			{
				var document = new FlowDocument()
				{
					PagePadding = new Thickness(0, 5, 0, 5)
				};

				// A TextRange spanning the empty document loads the RTF into it, and the filled
				// document becomes the EULA held by the options.
				var eula = new TextRange(document.ContentStart, document.ContentEnd);
				eula.Load(rtfStream, DataFormats.Rtf);
				this.FeatureOptions.Eula = document;
			}

			// Starts on the blank None page; Welcome appears only once the state machine reaches
			// the FeatureSelect milestone.
			this.SetWizardPage(InstallWizardPageType.None);
			// The probe runs in the background, so FoundLocalDb stays false until it finishes.
			this.FindLocalDbInstance();
		}

		/// <summary>
		/// Routes each option change to the derived values that depend on it. Example: switching
		/// InstallType to Standalone while no local instance has been found starts a new probe,
		/// then recomputes the error and the description; edits to server or credential fields only
		/// recompute the error. CanNext is raised for every property name, listed or not.
		/// </summary>
		private void HandleFeatureOptionsPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			switch(e.PropertyName)
			{
				case "InstallType":
					if(this.FeatureOptions.InstallType == InstallType.Standalone && !this.FoundLocalDb)
					{
						this.FindLocalDbInstance();
					}
					this.SetInstallyTypeError();
					this.OnPropertyChanged("InstallTypeDetails");
					break;

				case "UseWindowsAuthenticationForEnterpriseInstall":
					this.SetInstallyTypeError();
					this.OnPropertyChanged("InstallTypeDetails");
					break;

				case "InstallLocalDb":
					this.OnPropertyChanged("InstallTypeDetails");
					break;

				case "SaPassword":
				case "SaUsername":
				case "ServerAddress":
				case "ServerInstance":
					this.SetInstallyTypeError();
					break;
			}
			this.OnPropertyChanged("CanNext");
		}

		public InstallOptions FeatureOptions { get; }

		/// <summary>
		/// Picks at most one validation message for the current install type and stores it in
		/// InstallTypeError; null means no error. Standalone fails only on a clean install with no
		/// local instance found. DatabaseOnly reports a missing server before missing credentials,
		/// so only one message shows at a time.
		/// </summary>
		private void SetInstallyTypeError()
		{
			string installTypeError = null;
			switch(this.FeatureOptions.InstallType)
			{
				case InstallType.Standalone:
					if(!this.FoundLocalDb && this.FeatureOptions.IsCleanInstall)
					{
						installTypeError = this.LocalServerNotFound;
					}
					break;
				case InstallType.Client:
					if(!this.HasServerPath())
					{
						installTypeError = HvInstallerResources.ServerNotSet;
					}
					break;
				case InstallType.DatabaseOnly:
					if(!this.HasServerPath())
					{
						installTypeError = HvInstallerResources.ServerNotSet;
					}
					else if(!this.FeatureOptions.UseWindowsAuthenticationForEnterpriseInstall && !this.HasSaCredentials())
					{
						installTypeError = HvInstallerResources.AdminCredentialsNotSet;
					}
					break;
			}
			this.InstallTypeError = installTypeError;
			// The setter raises this only when the value changed; raising it here covers the
			// unchanged case too.
			this.OnPropertyChanged("HasInstallTypeError");
		}

		public bool HasInstallTypeError
		{
			get
			{
				// A whitespace-only message counts as no error.
				return !string.IsNullOrWhiteSpace(this.InstallTypeError);
			}
		}

		public String InstallTypeError
		{
			get
			{
				return this.GetNotifyProperty<String>("InstallTypeError");
			}
			private set
			{
				if(this.SetNotifyProperty(value))
				{
					this.OnPropertyChanged("HasInstallTypeError");
				}
			}
		}

		/// <summary>
		/// Text for the selected type. For Client with InstallLocalDb set, the optional-client
		/// description is appended after a blank line and prefixed with "+ "; DatabaseOnly picks
		/// the Windows-auth or the SQL-auth template; any other type gives null.
		/// </summary>
		public String InstallTypeDetails
		{
			get
			{
				var name = InstallConstants.ApplicationName;
				var installType = this.FeatureOptions.InstallType;
				switch(installType)
				{
					case InstallType.Standalone:
						return string.Format(HvInstallerResources.StandaloneInstallDescription, name);

					case InstallType.Client:
						var description = string.Format(HvInstallerResources.ClientOnlyInstallDescription, name);
						if(this.FeatureOptions.InstallLocalDb)
						{
							description += "\n\n+ " + this.ClientOptionDescription;
						}
						return description;

					case InstallType.DatabaseOnly:
						var template = this.FeatureOptions.UseWindowsAuthenticationForEnterpriseInstall ? HvInstallerResources.DatabaseonlyADInstallDescription : HvInstallerResources.DatabaseonlySqlInstallDescription;
						return string.Format(template, name);

					default:
						return null;
				}
			}
		}

		/// <summary>
		/// Each CanSelect check keeps the current type selectable and allows the others only when
		/// the options permit changing the installation type.
		/// </summary>
		private bool CanSelectStandalone
		{
			get
			{
				return this.FeatureOptions.InstallType == InstallType.Standalone || this.FeatureOptions.CanChangeInstallationType;
			}
		}

		private bool CanSelectClientOnly
		{
			get
			{
				return this.FeatureOptions.InstallType == InstallType.Client || this.FeatureOptions.CanChangeInstallationType;
			}
		}

		private bool CanSelectEnterprise
		{
			get
			{
				return this.FeatureOptions.InstallType == InstallType.DatabaseOnly || this.FeatureOptions.CanChangeInstallationType;
			}
		}

		/// <summary>
		/// Mirrors FoundLocalDb; the probe raises a change for this name separately so bindings to
		/// it refresh.
		/// </summary>
		public bool CanInstallLocalDb
		{
			get
			{
				return this.FoundLocalDb;
			}
		}

		public bool FoundLocalDb
		{
			get
			{
				return this.GetNotifyProperty<bool>("FoundLocalDb");
			}
			private set
			{
				this.SetNotifyProperty(value);
			}
		}

		/// <summary>
		/// DatabaseOnly needs a server and credentials (Windows auth counts as credentials through
		/// HasSaCredentials); Client needs only the server address and instance; Standalone can't
		/// test.
		/// </summary>
		private bool CanTestCredentials
		{
			get
			{
				return (this.FeatureOptions.InstallType == InstallType.DatabaseOnly && this.HasServerPath() && this.HasSaCredentials()) ||
					(this.FeatureOptions.InstallType == InstallType.Client && this.HasServerPath());
			}
		}

		/// <summary>
		/// Built on first read and stored, so later reads reuse one command whose CanExecute
		/// follows CanTestCredentials.
		/// </summary>
		public ICommand TestCredentialsCommand
		{
			get
			{
				var value = this.GetNotifyProperty<ICommand>("TestCredentialsCommand");
				if(value == null)
				{
					value = new RelayCommand(
						p =>
						{
							var success = false;
							try
							{
								Mouse.OverrideCursor = Cursors.Wait;
								var dbAccess = new InstallerDatabaseAccess(this.FeatureOptions.InstallType, this.FeatureOptions.ServerAddress, this.FeatureOptions.ServerInstance, null, null);
								// DatabaseOnly tests exactly what the user chose: a null
								// credential for Windows authentication, otherwise the entered SA
								// username and password.
								if(this.FeatureOptions.InstallType == InstallType.DatabaseOnly)
								{
									var credential = this.FeatureOptions.UseWindowsAuthenticationForEnterpriseInstall ? null : InstallerDatabaseAccess.CreateCredential(this.FeatureOptions.SaUsername, this.FeatureOptions.SaPassword);
									success = dbAccess.TestConnection(credential, null);
								}
								else
								{
									// Try with the initial settings
									var defaultCredential = InstallerDatabaseAccess.CreateCredential(this._defaultSaUsername, this._defaultSaPassword);
									success = dbAccess.TestConnection(defaultCredential, null);

									// Try with Windows authentication
									if(!success)
									{
										// A connection opened with no credential argument counts
										// as success when it is non-null, and it is disposed at
										// once.
										using(var conn = dbAccess.OpenConnection(null))
										{
											success = (conn != null);
										}
									}
								}
							}
							catch(Exception)
							{
							}
							// Any exception from the tests ends up here with success still false,
							// so the cursor is restored and a failure message is shown.
							Mouse.OverrideCursor = null;
							MessageBox.Show(success ? HvInstallerResources.TestSuccessful : HvInstallerResources.TestFailed, HvInstallerResources.TestConnection, MessageBoxButton.OK, success ? MessageBoxImage.Information : MessageBoxImage.Error);
						},
						p => this.CanTestCredentials);
					this.SetNotifyProperty(value, Notifier.NotifyType.None);
				}
				return value;
			}
		}

		/// <summary>
		/// CanExecute lets each install-type button enable on its own through the CanSelect rules;
		/// values outside the three known types are never selectable.
		/// </summary>
		public ICommand SelectInstallCommand
		{
			get
			{
				var value = this.GetNotifyProperty<ICommand>("SelectInstallCommand");
				if(value == null)
				{
					value = new RelayCommand<InstallType>(
						p =>
						{
							// Through the options' change handler this re-validates and, for
							// Standalone, may start a new local-instance probe.
							this.FeatureOptions.InstallType = p;
						},
						p =>
						{
							switch(p)
							{
								case InstallType.DatabaseOnly:
									return this.CanSelectEnterprise;
								case InstallType.Client:
									return this.CanSelectClientOnly;
								case InstallType.Standalone:
									return this.CanSelectStandalone;
							}
							return false;
						});
					this.SetNotifyProperty(value, Notifier.NotifyType.None);
				}
				return value;
			}
		}

		/// <summary>
		/// Folder picker with its existence checks turned off, so a folder that doesn't exist yet
		/// can be chosen; it opens at the current install location when one is set, and cancelling
		/// leaves the location unchanged.
		/// </summary>
		public ICommand BrowseLocationsCommand
		{
			get
			{
				var value = this.GetNotifyProperty<ICommand>("BrowseLocationsCommand");
				if(value == null)
				{
					value = new RelayCommand(
						p =>
						{
							CommonOpenFileDialog dialog = new CommonOpenFileDialog();
							dialog.IsFolderPicker = true;
							dialog.Multiselect = false;
							dialog.EnsurePathExists = false;
							dialog.EnsureFileExists = false;
							dialog.Title = "Install Location";
							dialog.InitialDirectory = this.FeatureOptions.InstallLocation ?? dialog.InitialDirectory;

							if(dialog.ShowDialog() == CommonFileDialogResult.Ok)
							{
								this.FeatureOptions.InstallLocation = dialog.FileName;
							}
						});
					this.SetNotifyProperty(value, Notifier.NotifyType.None);
				}
				return value;
			}
		}

		/// <summary>
		/// Server address and instance must both be non-empty; whitespace-only values pass this
		/// check.
		/// </summary>
		private bool HasServerPath()
		{
			return !string.IsNullOrEmpty(FeatureOptions.ServerAddress) && !string.IsNullOrEmpty(FeatureOptions.ServerInstance);
		}

		/// <summary>
		/// Windows authentication short-circuits to true. Otherwise the username needs
		/// non-whitespace text and the password at least one character; a null password makes the
		/// lifted comparison false.
		/// </summary>
		private bool HasSaCredentials()
		{
			if(FeatureOptions.UseWindowsAuthenticationForEnterpriseInstall)
			{
				return true;
			}
			return !string.IsNullOrWhiteSpace(FeatureOptions.SaUsername) && FeatureOptions.SaPassword?.Length > 0;
		}

		#region Wizard

		/// <summary>
		/// Decides Next for each page type; a page type that isn't an InstallWizardPageType
		/// disables Next. On TypeSelection the rules match SetInstallyTypeError, so Next is enabled
		/// exactly when no error message would show.
		/// </summary>
		protected override bool CanNext()
		{
			var pageType = this.CurrentPage.PageType;
			if(pageType is InstallWizardPageType)
			{
				switch((InstallWizardPageType)pageType)
				{
					case InstallWizardPageType.None:
						return true;

					case InstallWizardPageType.Welcome:
						return true;

					case InstallWizardPageType.Eula:
						return this.FeatureOptions.AcceptEula;

					case InstallWizardPageType.TypeSelection:
						switch(this.FeatureOptions.InstallType)
						{
							case InstallType.Standalone:
								return this.FoundLocalDb || !this.FeatureOptions.IsCleanInstall;
							case InstallType.Client:
								return this.HasServerPath();
							case InstallType.DatabaseOnly:
								return this.HasServerPath() && (this.FeatureOptions.UseWindowsAuthenticationForEnterpriseInstall || this.HasSaCredentials());
						}
						return false;

					case InstallWizardPageType.Features:
						return true;

					case InstallWizardPageType.Progress:
						return false; // Not valid navigation target

					case InstallWizardPageType.Success:
						return true;

					case InstallWizardPageType.Failure:
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Moves forward through Welcome, Eula, TypeSelection and Features. From Features it hands
		/// control to the state machine's ApplyFeatures, and later pages come from milestones in
		/// HandleStateChanged. None and Progress have no case, so Next does nothing there.
		/// </summary>
		protected override void GoNext()
		{
			if(this.CanNext())
			{
				var pageType = this.CurrentPage.PageType;
				if(pageType is InstallWizardPageType)
				{
					switch((InstallWizardPageType)pageType)
					{
						case InstallWizardPageType.Welcome:
							SetWizardPage(InstallWizardPageType.Eula);
							break;

						case InstallWizardPageType.Eula:
							SetWizardPage(InstallWizardPageType.TypeSelection);
							break;

						case InstallWizardPageType.TypeSelection:
							SetWizardPage(InstallWizardPageType.Features);
							break;

						case InstallWizardPageType.Features:
							this._stateMachine.ApplyFeatures();
							break;

						case InstallWizardPageType.Success:
						case InstallWizardPageType.Failure:
							this._stateMachine.Exit();
							break;
					}

				}
			}
		}

		/// <summary>
		/// Back works only between Eula, TypeSelection and Features; Progress, Success and Failure
		/// disable it.
		/// </summary>
		protected override bool CanBack()
		{
			var pageType = this.CurrentPage.PageType;
			if(pageType is InstallWizardPageType)
			{
				switch((InstallWizardPageType)pageType)
				{
					case InstallWizardPageType.None:
						return false;

					case InstallWizardPageType.Welcome:
						return false;

					case InstallWizardPageType.Eula:
					case InstallWizardPageType.TypeSelection:
					case InstallWizardPageType.Features:
						return true;

					case InstallWizardPageType.Progress:
					case InstallWizardPageType.Success:
					case InstallWizardPageType.Failure:
						return false;
				}
			}
			return false;
		}

		protected override void GoBack()
		{
			if(this.CanBack())
			{
				var pageType = this.CurrentPage.PageType;
				if(pageType is InstallWizardPageType)
				{
					switch((InstallWizardPageType)pageType)
					{
						case InstallWizardPageType.Eula:
							SetWizardPage(InstallWizardPageType.Welcome);
							break;

						case InstallWizardPageType.TypeSelection:
							SetWizardPage(InstallWizardPageType.Eula);
							break;

						case InstallWizardPageType.Features:
							SetWizardPage(InstallWizardPageType.TypeSelection);
							break;
					}

				}
			}
		}

		protected override bool CanCancel()
		{
			return this._stateMachine.CanCancel();
		}

		/// <summary>
		/// Cancel is forwarded only when the state machine reports that it can cancel.
		/// </summary>
		protected override void Cancel()
		{
			if(this.CanCancel())
			{
				_stateMachine.Cancel();
			}
		}
		#endregion

		#region Wizard Events

		/// <summary>
		/// Reacts to state-machine milestones; a state without a milestone is ignored.
		/// </summary>
		protected override void HandleStateChanged(object sender, StateChangedEventArgs e)
		{
			var milestone = e.NewState?.Milestone;
			if(milestone.HasValue)
			{
				switch(milestone.Value)
				{
					case InstallMilestone.FeatureSelect:
						// Options load before Welcome shows, so the pages open with the
						// bootstrapper's values, or on upgrade the registry's.
						LoadOptions();
						SetWizardPage(InstallWizardPageType.Welcome);
						break;

					case InstallMilestone.Plan:
						// Writes the chosen options into bootstrapper variables. When resuming,
						// the feature tree is rebuilt here, since otherwise it is built only when
						// the Features page is shown.
						UpdateOptions();
						if(_stateMachine.InstallData.IsResuming)
						{
							LoadFeatureTree();
						}

						ApplyFeatureSelection();
						SetWizardPage(InstallWizardPageType.Progress);
						break;

					case InstallMilestone.Complete:
						if(_installData.Result == InstallResult.Success)
						{
							SetWizardPage(InstallWizardPageType.Success);
						}
						else
						{
							SetWizardPage(InstallWizardPageType.Failure);

						}
						// Forces commands to re-evaluate CanExecute so the result page's buttons
						// reflect the finished state.
						RelayCommand<object>.RequestRequeryAllCommands();
						break;
				}
			}
		}
		#endregion

		#region Load/Update


		/// <summary>
		/// Finds the installed product's registry key under HKLM: the 64-bit view first, then the
		/// 32-bit view, and in each the current product name before the older one. A missing bundle
		/// manufacturer or name falls back to a built-in default. Returns null when no key exists;
		/// the caller disposes the returned key.
		/// </summary>
		private RegistryKey OpenSoftwareRegistry()
		{
			var manufacturer = _installData.BootstrapperData.WixBundleManufacturer ?? "Galvirex";
			var productName = _installData.BootstrapperData.WixBundleName ?? "SelvaRa Elite";
			var subkeyName = "Software\\" + manufacturer + "\\" + productName;
			var oldSubkeyName = "Software\\" + manufacturer + "\\SelvaRa";

			var hklm64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
			var key = hklm64.OpenSubKey(subkeyName) ?? hklm64.OpenSubKey(oldSubkeyName); // Check for key written under the older product name.
			if(key != null)
			{
				return key;
			}

			var hklm32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
			key = hklm32.OpenSubKey(subkeyName) ?? hklm32.OpenSubKey(oldSubkeyName); // Check for key written under the older product name.
			return key;
		}

		/// <summary>
		/// Copies bootstrapper variables into the options; number variables map nonzero to true. On
		/// upgrade, the registry values replace the location, LocalDb flag, type and server, and
		/// each string falls back to its bootstrapper variable when absent.
		/// </summary>
		void LoadOptions()
		{
			this.FeatureOptions.AcceptEula = _installData.BootstrapperData.GetNumberVariable("ACCEPTEULA") != 0;
			this.FeatureOptions.InstallLocation = _installData.BootstrapperData.GetStringVariable("INSTALLPATH");
			this.FeatureOptions.InstallType = (InstallType)_installData.BootstrapperData.GetNumberVariable("INSTALLTYPE");
			this.FeatureOptions.ServerAddress = _installData.BootstrapperData.GetStringVariable("SERVERADDRESS");
			this.FeatureOptions.ServerInstance = _installData.BootstrapperData.GetStringVariable("INSTANCENAME");
			this.FeatureOptions.InstallLocalDb = _installData.BootstrapperData.GetNumberVariable("INSTALLLOCALDB") != 0;
			this.FeatureOptions.EnableNetworkBackups = _installData.BootstrapperData.GetNumberVariable("USENETWORKBACKUP") != 0;
			this.FeatureOptions.UseWindowsAuthenticationForEnterpriseInstall = _installData.BootstrapperData.GetNumberVariable("USEWINAUTH") != 0;
			this.FeatureOptions.NetworkUsername = _installData.BootstrapperData.GetStringVariable("NETWORKUSERNAME");
			this.FeatureOptions.NetworkPassword = _installData.BootstrapperData.GetSecureVariable("NETWORKPASSWORD");

			if(_installData.IsUpgrade)
			{
				using(var installedSoftwareKey = OpenSoftwareRegistry())
				{
					if(installedSoftwareKey != null)
					{
						this.FeatureOptions.InstallLocation = installedSoftwareKey.GetValue("InstallFolder") as string ?? _installData.BootstrapperData.GetStringVariable("INSTALLPATH");
						// A missing HasLocalDb value casts to null and compares false; a missing
						// InstallType becomes default(InstallType).
						this.FeatureOptions.InstallLocalDb = (int?)installedSoftwareKey.GetValue("HasLocalDb") == 1;
						this.FeatureOptions.InstallType = (InstallType?)(int?)installedSoftwareKey.GetValue("InstallType") ?? default(InstallType);
						this.FeatureOptions.ServerAddress = installedSoftwareKey.GetValue("ServerAddress") as string ?? _installData.BootstrapperData.GetStringVariable("SERVERADDRESS");
						this.FeatureOptions.ServerInstance = installedSoftwareKey.GetValue("ServerInstance") as string ?? _installData.BootstrapperData.GetStringVariable("INSTANCENAME");
					}
				}
			}
		}

		/// <summary>
		/// Writes the options back into bootstrapper variables, choosing the server, schema server
		/// and credentials by install type. Standalone keeps the local defaults and default SA
		/// credentials; Client points only the server at the entered address while the schema stays
		/// local; DatabaseOnly uses the entered server for both. Example: Client with an empty
		/// address and instance writes localhost and the fixed default instance.
		/// </summary>
		void UpdateOptions()
		{
			var hostName = "localhost";
			var instanceName = "HVDSSERVER";
			var schemaServerHostname = "localhost";
			var schemaServerInstanceName = "HVDSSERVER";
			var saUsername = this._defaultSaUsername;
			var saPassword = this._defaultSaPassword;
			// Windows auth is written as on only for DatabaseOnly; the LocalDb install flag is
			// written as on unless a Client install leaves it unchecked.
			var useWindowsAuthForEnterpriseInstall = false;
			var installLocalDb = true;
			switch(this.FeatureOptions.InstallType)
			{
				case InstallType.Client:
					hostName = this.FeatureOptions.ServerAddress;
					instanceName = this.FeatureOptions.ServerInstance;
					installLocalDb = this.FeatureOptions.InstallLocalDb;
					//Don't set any values for LocalDB because we don't know the instance name that will be installed until after the installation.
					break;

				case InstallType.DatabaseOnly:
					hostName = this.FeatureOptions.ServerAddress;
					instanceName = this.FeatureOptions.ServerInstance;
					schemaServerHostname = hostName;
					schemaServerInstanceName = instanceName;
					saUsername = this.FeatureOptions.SaUsername ?? string.Empty;
					// Null entries become an empty username and an empty SecureString, so both
					// variables still receive a value.
					saPassword = this.FeatureOptions.SaPassword ?? new SecureString();
					useWindowsAuthForEnterpriseInstall = this.FeatureOptions.UseWindowsAuthenticationForEnterpriseInstall;
					break;

				case InstallType.Standalone:
					// Uses default values.
					break;
			}
			if(string.IsNullOrEmpty(hostName))
			{
				hostName = "localhost";
			}
			if(string.IsNullOrEmpty(instanceName))
			{
				instanceName = "HVDSSERVER";
			}
			_installData.BootstrapperData.SetStringVariable("SERVERADDRESS", hostName);
			_installData.BootstrapperData.SetStringVariable("INSTANCENAME", instanceName);
			_installData.BootstrapperData.SetStringVariable("SCHEMAADDRESS", schemaServerHostname);
			_installData.BootstrapperData.SetStringVariable("SCHEMAINSTANCENAME", schemaServerInstanceName);
			_installData.BootstrapperData.SetStringVariable("SAUSER", saUsername);
			_installData.BootstrapperData.SetSecureVariable("SAPWD", saPassword);
			_installData.BootstrapperData.SetNumberVariable("ACCEPTEULA", this.FeatureOptions.AcceptEula ? 1 : 0);
			_installData.BootstrapperData.SetStringVariable("INSTALLPATH", this.FeatureOptions.InstallLocation);
			_installData.BootstrapperData.SetNumberVariable("INSTALLTYPE", (int)this.FeatureOptions.InstallType);
			_installData.BootstrapperData.SetNumberVariable("INSTALLLOCALDB", installLocalDb ? 1 : 0);
			_installData.BootstrapperData.SetNumberVariable("USENETWORKBACKUP", this.FeatureOptions.EnableNetworkBackups ? 1 : 0);
			_installData.BootstrapperData.SetNumberVariable("USEWINAUTH", useWindowsAuthForEnterpriseInstall ? 1 : 0);
			_installData.BootstrapperData.SetStringVariable("NETWORKUSERNAME", this.FeatureOptions.NetworkUsername);
			// A null network password is replaced with an empty SecureString.
			_installData.BootstrapperData.SetSecureVariable("NETWORKPASSWORD", this.FeatureOptions.NetworkPassword ?? new SecureString());
		}
		#endregion

		#region Feature Tree

		/// <summary>
		/// Probes for the local instance on a thread-pool task: first a connection to master with
		/// no credential, then the default SA credentials. FoundLocalDb is cleared first, so on a
		/// clean Standalone install Next stays off until the probe succeeds; afterwards CanNext,
		/// CanInstallLocalDb and the validation message are refreshed.
		/// </summary>
		void FindLocalDbInstance()
		{
			FoundLocalDb = false;
			TaskExtensions.Run(() =>
			{
				var dbAccess = new InstallerDatabaseAccess(InstallType.Standalone, "LOCALHOST", "HVDSSERVER", null, null);
				using(var conn = dbAccess.OpenConnection("master"))
				{
					if(conn != null)
					{
						FoundLocalDb = true;
					}
				}

				if(!FoundLocalDb)
				{
					// Try with the initial settings
					var credential = InstallerDatabaseAccess.CreateCredential(_defaultSaUsername, _defaultSaPassword);
					if(dbAccess.TestConnection(credential, null))
					{
						FoundLocalDb = true;
					}
				}
				OnPropertyChanged("CanNext");
				OnPropertyChanged("CanInstallLocalDb");
				this.SetInstallyTypeError();
			});
		}

		/// <summary>
		/// Builds the feature tree shown on the Features page. Each package whose install condition
		/// is true becomes a feature, and a group item with a parent moves its feature under that
		/// parent. If the parent isn't an existing visible feature, a container made from the
		/// parent's group item is inserted where the child stood; a parent with no group item
		/// leaves the child at the root.
		/// </summary>
		void LoadFeatureTree()
		{
			var groupItems = _installData.Bundle.PackageGroupItems;

			//Fill the top level features.
			var features = _stateMachine.InstallData.Bundle.Packages.Where(p => p.InstallCondition).Select(p => new Feature(p)).ToList();

			var rootFeatures = features.ToList();

			foreach(var item in groupItems)
			{
				//See if this is a subfeature.
				if(item.ParentID != null)
				{
					var feature = rootFeatures.FirstOrDefault(p => p.ID == item.PackageID);
					if(feature != null)
					{
						//See if we need to create a container for it first.
						var parentFeature = features.FirstOrDefault(p => p.ID == item.ParentID);
						if(parentFeature == null || !parentFeature.IsVisible)
						{
							var groupItem = groupItems.FirstOrDefault(p => p.PackageID == item.ParentID);
							if(groupItem == null)
							{
								continue;
							}
							parentFeature = new Feature(groupItem.PackageID, groupItem.DisplayName);

							var featureIndex = rootFeatures.IndexOf(feature);
							rootFeatures.Insert(featureIndex, parentFeature);
						}
						rootFeatures.Remove(feature);
						parentFeature.SubFeatures.Add(feature);
					}
				}
			}
			FeatureOptions.Features = rootFeatures.ToList();

			// Space is summed over all package features, including those nested as sub-features;
			// containers add nothing. Example: features of 100 and 50 bytes pass 150 bytes to
			// BytesToString.
			UInt64 bytesRequired = 0;
			features.ForEach(p => bytesRequired += p.BytesRequired);
			FeatureOptions.SpaceRequired = InstallOptions.BytesToString(bytesRequired);
		}


		/// <summary>
		/// Applies each root feature's selections. ExecutablePath is then set only when the
		/// installer package is requested present, or is already present with no action requested;
		/// otherwise it keeps its value.
		/// </summary>
		void ApplyFeatureSelection()
		{
			//Select the appropriate features.
			foreach(var feature in this.FeatureOptions.Features)
			{
				feature.ApplySelections();
			}

			var bootstrapperApp = _installData.Bundle.Packages.FirstOrDefault(p => p.ID == "SelvaRaInstaller");
			if((bootstrapperApp != null && bootstrapperApp.Action == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.RequestState.Present) ||
				(bootstrapperApp != null && bootstrapperApp.State == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Present && bootstrapperApp?.Action == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.RequestState.None))
			{
				_installData.ExecutablePath = Path.Combine(_installData.BootstrapperData.InstallDirectory, "SelvaRa.exe");
			}
		}
		#endregion

		/// <summary>
		/// Replaces CurrentPage with a new page for the type. Showing Features first writes the
		/// options to bootstrapper variables and rebuilds the feature tree, so the tree reflects
		/// the type and server chosen on the page before. Success and Failure share the
		/// complete-page class, which receives the page type.
		/// </summary>
		void SetWizardPage(InstallWizardPageType pageType)
		{
			switch(pageType)
			{
				case InstallWizardPageType.None:
					this.CurrentPage = new WizardPage(pageType, string.Empty, null, false, false, false, false);
					break;

				case InstallWizardPageType.Welcome:
					this.CurrentPage = new WizardPage(pageType, HvInstallerResources.Welcome, null, true, false, true, false);
					break;

				case InstallWizardPageType.Eula:
					this.CurrentPage = new WizardPage(pageType, HvInstallerResources.LicenseAgreement, null, true, true, true, false);
					break;

				case InstallWizardPageType.TypeSelection:
					this.CurrentPage = new WizardPage(pageType, HvInstallerResources.InstallationType, null, true, true, true, false);
					break;

				case InstallWizardPageType.Features:
					this.UpdateOptions();
					this.LoadFeatureTree();
					this.CurrentPage = new WizardPage(pageType, HvInstallerResources.FeaturesAndOptions, HvInstallerResources.Install, true, true, true, true);
					break;

				case InstallWizardPageType.Progress:
					this.CurrentPage = new WizardPage(pageType, HvInstallerResources.InstallInProgress, null, false, false, true, false);
					break;

				case InstallWizardPageType.Success:
					this.CurrentPage = new InstallCompletePage(pageType, this._stateMachine.InstallData);
					break;

				case InstallWizardPageType.Failure:
					this.CurrentPage = new InstallCompletePage(pageType, this._stateMachine.InstallData);
					break;
			}
		}

		public string StandaloneDescription => string.Format(HvInstallerResources.StandaloneInstallDescription, InstallConstants.ApplicationName);
		public string ClientDescription => string.Format(HvInstallerResources.ClientOnlyInstallDescription, InstallConstants.ApplicationName);
		public string EnterpriseDescription => string.Format(this.FeatureOptions.UseWindowsAuthenticationForEnterpriseInstall ? HvInstallerResources.DatabaseonlyADInstallDescription : HvInstallerResources.DatabaseonlySqlInstallDescription, InstallConstants.ApplicationName);
		public string ClientOptionDescription => string.Format(HvInstallerResources.ClientOnlyOptionalInstallDescription, InstallConstants.ApplicationName);

		public string EnableImportingBackups => string.Format(HvInstallerResources.EnableImportingBackups, InstallConstants.ApplicationName);
		/// <summary>
		/// Uses the same fixed local instance name that FindLocalDbInstance probes and
		/// UpdateOptions falls back to.
		/// </summary>
		public string LocalServerNotFound => string.Format(HvInstallerResources.LocalServerNotFound, "HVDSSERVER");

		/// <summary>
		/// Default SA credentials from the bootstrapper; the password is read-only after
		/// construction.
		/// </summary>
		private string _defaultSaUsername;
		private SecureString _defaultSaPassword;
	}
}
