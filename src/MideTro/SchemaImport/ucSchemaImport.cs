/*
 * Runs a six-page schema import wizard inside a host form, which it reaches as the control's
 * grandparent. Next moves one tab forward; the SelectedIndexChanged handler then refreshes the
 * header text and button states, and the new page's one-time action runs: page 1 checks that the
 * user is an administrator on a non-subscriber database, and page 4 runs the import. The import
 * runs on the UI thread. It adds contact calculated fields under a schema lock, writes a temp
 * file, runs an application command and, when the log option is checked, writes template files and
 * custom sub-entities, logging each step to txtLog. Finish on the last page starts a helper
 * process with the PAD file title and the user logon, then closes the application.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Act.UI;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.MutableEntities;
using Act.Framework.SupplementalFiles;
using Act.Framework.Users;
using Act.Shared.Collections;
using Act.Framework;
using d;
using Localization;

namespace MideTro.SchemaImport {
	public partial class ucSchemaImport : UserControl {		
		#region private fields
		/// <summary>
		/// Static, so it is shared by every instance; each new control overwrites it with the
		/// application passed to its constructor.
		/// </summary>
		private static ActApplication _actApplication;
		/// <summary>
		/// Tab indexes whose step action has already run. RunStepAction checks this set, so a
		/// page's action runs at most once, even if the user goes back and then forward again.
		/// </summary>
		private HashSet<int> _alreadyImported;
		private BackgroundWorker _objectFolderBackgroundWorker;

		private bool _worksOnAct = true;
		#endregion

		#region constructor
		/// <summary>
		/// The application is stored before InitializeComponent runs. Only ProgressChanged and
		/// DoWork get handlers, and reporting and cancellation are switched on before any use.
		/// </summary>
		public ucSchemaImport(ActApplication actApplication) {
			_alreadyImported = new HashSet<int>();
			_objectFolderBackgroundWorker = new BackgroundWorker();
			PrepareControl(this);
			_actApplication = actApplication;
			InitializeComponent();

			_objectFolderBackgroundWorker.WorkerReportsProgress = true;
			_objectFolderBackgroundWorker.WorkerSupportsCancellation = true;
			_objectFolderBackgroundWorker.DoWork += new DoWorkEventHandler(objectFolder_DoWork);
			_objectFolderBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
		}

		/// <summary>
		/// Returns the workgroup Templates folder with a trailing backslash, e.g. "C:\T" becomes
		/// "C:\T\" and "C:\T\" is returned unchanged. An empty path makes Substring throw, because
		/// the start index would be -1.
		/// </summary>
		private string PADFileSelected {
			get {
				string PADFile = _actApplication.ActFramework.SupplementalFileManager.Workgroup.GetTypePath(SupplementalType.Templates, true);

				if (PADFile.Substring(PADFile.Length - 1, 1).Equals(@"\")) {
					return PADFile;
				}
				PADFile = PADFile + @"\";

				return PADFile;
			}
		}

		private bool IsSubscriberDatabase() {
			return _actApplication.ActFramework.SynchronizationManager.IsSubscriberDB;
		}

		private bool IsAdministrator() {
			// Looks up the role by the current user's role ID and compares it with the framework's
			// administrator role; any other role yields false.
			if (_actApplication.ActFramework.Roles.GetRole(_actApplication.ActFramework.CurrentUser.Role.RoleID) != _actApplication.ActFramework.Roles.Role_Administrator) {
				return false;
			}
			return true;
		}
		#endregion

		#region private helper methods
		/// <summary>
		/// Static so that the designer's InitializeComponent can call it while setting label and
		/// tab texts; it delegates to ResourceProvider.
		/// </summary>
		internal static string GetResourceString(int id) {
			return ResourceProvider.GetString(id);
		}

		/// <summary>
		/// Returns the file name without its last four characters, e.g. "C:\x\Sales.pad" becomes
		/// "Sales". Null or empty gives "". A path with no backslash is used whole, and a name
		/// shorter than four characters makes Substring throw.
		/// </summary>
		private string GetFileTitle(string path) {
			if (string.IsNullOrEmpty(path)) {
				return "";
			}
			string fileName = path.Substring(path.LastIndexOf('\\') + 1, path.Length - path.LastIndexOf('\\') - 1);
			return fileName.Substring(0, fileName.Length - 4);
		}

		private void AppendLogEntry(string entry) {
			// Each log line is prefixed with the local time in the current culture's default
			// format.
			txtLog.AppendText(DateTime.Now.ToString() + @": " + entry + Environment.NewLine);
		}

		private void EnableNavigation() {
			btnPrevious.Enabled = true;
			btnNext.Enabled = true;
		}

		private void DisableNavigation() {
			btnPrevious.Enabled = false;
			btnNext.Enabled = false;
		}

		/// <summary>
		/// Finds the user record whose contact matches the current user's contact and returns its
		/// logon. If no user matches, it falls back to the contact's ToString text.
		/// </summary>
		private string GetCurrentUserLogOn() {
			Guid userContactID = _actApplication.ActFramework.CurrentUser.Contact.ID;
			IEnumerable<User> users = _actApplication.ActFramework.Users.Users.Where(user => user.Contact.ID == userContactID);

			if (users == null) {
				return _actApplication.ActFramework.CurrentUser.Contact.ToString();
			}
			if (users.ToList().Count != 0) {
				return users.First().UserLogOn;
			}
			return _actApplication.ActFramework.CurrentUser.Contact.ToString();
		}
		#endregion

		#region wizard steps
		/// <summary>
		/// Called after RunStepAction, on the index that GoToNextTab has just selected, so the page
		/// whose action just ran is recorded.
		/// </summary>
		private void MarkStepVisited() {
			_alreadyImported.Add(tabControl.SelectedIndex);
		}

		private void RunStepAction() {
			if (_alreadyImported.Contains(tabControl.SelectedIndex)) {
				return;
			}

			// Index 1 is the Final Report page and index 4 is the Finish page that holds txtLog;
			// other pages have no action.
			switch (tabControl.SelectedIndex) {
				case 1:
					if (CheckPrerequisites()) {
						lblStatus.Text = GetResourceString(1224);
					} else {
						lblStatus.Text = "";
					}
					break;
				case 4:
					RunImport();
					break;
			}
		}

		/// <summary>
		/// Sets pictureBox2 from the administrator check and pictureBox3 from the subscriber check.
		/// A failed administrator check returns before pictureBox3 is touched. True only when both
		/// checks pass; the result only changes the status text and the two images.
		/// </summary>
		private bool CheckPrerequisites() {
			if (!IsAdministrator()) {
				pictureBox2.Image = UiStrings.CheckFailedBitmap();
				return false;
			}
			pictureBox2.Image = UiStrings.CheckPassedBitmap();

			if (IsSubscriberDatabase()) {
				pictureBox3.Image = UiStrings.CheckFailedBitmap();
				return false;
			}
			pictureBox3.Image = UiStrings.CheckPassedBitmap();
			return true;
		}

		/// <summary>
		/// Stops at the last tab, so Next on page 5 leaves the selection where it is.
		/// </summary>
		private void GoToNextTab() {
			int tabCount = tabControl.TabCount;
			if (tabControl.SelectedIndex != tabCount - 1) {
				tabControl.SelectedIndex = tabControl.SelectedIndex + 1;
			}
		}

		private void GoToPreviousTab() {
			if (tabControl.SelectedIndex != 0) {
				tabControl.SelectedIndex = tabControl.SelectedIndex - 1;
			}
		}

		/// <summary>
		/// Runs on every selection change, before RunStepAction, and sets the header and button
		/// states for the new page. btnNext is only disabled here, on page 5; EnableNavigation is
		/// what turns it back on.
		/// </summary>
		private void UpdateStep() {
			switch (tabControl.SelectedIndex) {
				case 0:
					lblImportSchema.Text = GetResourceString(5276);
					lblImportSchemaDescription1.Text = "%schemaimportdescription%";
					btnPrevious.Enabled = false;
					btnFinish.Enabled = false;
					break;
				case 1:
					lblImportSchema.Text = "Final Report";
					lblImportSchemaDescription1.Text = GetResourceString(5380);
					btnPrevious.Enabled = true;
					btnFinish.Enabled = false;
					btnCancel.Enabled = true;
					break;
				case 2:
					lblImportSchema.Text = GetResourceString(5576);
					lblImportSchemaDescription1.Text = GetResourceString(5612);
					btnPrevious.Enabled = true;
					btnFinish.Enabled = false;
					btnCancel.Enabled = true;
					break;
				case 3:
					lblImportSchema.Text = "Importing";
					lblImportSchemaDescription1.Text = "";
					btnPrevious.Enabled = true;
					btnFinish.Enabled = false;
					btnCancel.Enabled = true;
					break;
				case 4:
					lblImportSchema.Text = GetResourceString(5944);
					lblImportSchemaDescription1.Text = GetResourceString(5980);
					btnPrevious.Enabled = true;
					btnFinish.Enabled = false;
					btnCancel.Enabled = true;
					break;
				case 5:
					lblImportSchema.Text = GetResourceString(6278);
					lblImportSchemaDescription1.Text = "";
					btnNext.Enabled = false;
					btnPrevious.Enabled = false;
					btnFinish.Enabled = true;
					btnCancel.Enabled = false;
					break;
			}
			// Pumps pending messages so that the header and buttons repaint before any long step
			// action starts.
			Application.DoEvents();
		}

		/// <summary>
		/// Builds eight entries, each with a localized name and schema text; only the first three
		/// get details text.
		/// </summary>
		private List<SchemaObject> BuildSchemaObjects() {
			List<SchemaObject> ListOfStuffToSetUp = new List<SchemaObject>();
			string firstDetails = GetResourceString(4284);
			string secondDetails = GetResourceString(4576);
			string thirdDetails = GetResourceString(4808);

			ListOfStuffToSetUp.Add(new SchemaObject { Name = GetResourceString(5036), Schema = UiStrings.LocalizedTextAt600(), Details = thirdDetails });
			ListOfStuffToSetUp.Add(new SchemaObject { Name = GetResourceString(5084), Schema = UiStrings.LocalizedTextAt560(), Details = firstDetails });
			ListOfStuffToSetUp.Add(new SchemaObject { Name = GetResourceString(5106), Schema = UiStrings.LocalizedTextAt750(), Details = secondDetails });
			ListOfStuffToSetUp.Add(new SchemaObject { Name = GetResourceString(5128), Schema = UiStrings.LocalizedTextAt794() });
			ListOfStuffToSetUp.Add(new SchemaObject { Name = GetResourceString(5160), Schema = UiStrings.LocalizedTextAt672() });
			ListOfStuffToSetUp.Add(new SchemaObject { Name = GetResourceString(5186), Schema = UiStrings.LocalizedTextAt640() });
			ListOfStuffToSetUp.Add(new SchemaObject { Name = GetResourceString(5218), Schema = UiStrings.LocalizedTextAt834() });
			ListOfStuffToSetUp.Add(new SchemaObject { Name = GetResourceString(5242), Schema = UiStrings.LocalizedTextAt708() });
			return ListOfStuffToSetUp;
		}
		#endregion

		#region import
		/// <summary>
		/// Order matters: the calculated fields are created first, then the temp file named after
		/// the current database, then the command, then the optional rewrite. Any exception skips
		/// the remaining steps and the message box, and is logged. Navigation is re-enabled in
		/// every case.
		/// </summary>
		private void RunImport() {
			// Previous and Next stay disabled for the whole import and are turned back on at the
			// end, whether the import succeeds or fails.
			DisableNavigation();
			Form parentForm = null;
			try {
				// Needs the control to sit inside a container inside a Form. Otherwise the next
				// line throws NullReferenceException, the exception is logged, and no import step
				// runs.
				parentForm = this.Parent.Parent as Form;
				// While the import runs, every Close() on the parent form is cancelled.
				parentForm.FormClosing += new FormClosingEventHandler(OnParentFormClosing);

				// UpdateCalculatedFields catches and logs its own exceptions, so a failure there
				// does not stop the steps that follow.
				UpdateCalculatedFields();
				AppendLogEntry(GetResourceString(1410));
				// The temp file name is the current database's name plus a resource suffix; an
				// existing file of that name is overwritten.
				File.WriteAllText(Path.Combine(Path.GetTempPath(), _actApplication.ActFramework.CurrentDatabase + GetResourceString(1460)), UiStrings.LocalizedTextAt0());
				_actApplication.ExecuteCommand(GetResourceString(1502));

				if (cbSaveLogToFile.Checked) {
					this.RewriteCustomEntitiesShortcut();
				}
				MessageBox.Show(GetResourceString(1626), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			} catch (Exception ex) {
				AppendLogEntry(ex.Message);
			}
			// Removing a new delegate that has the same target and method detaches the handler
			// added above, so closing works again after the import.
			if (parentForm != null) {
				parentForm.FormClosing -= new FormClosingEventHandler(OnParentFormClosing);
			}
			EnableNavigation();
		}

		/// <summary>
		/// Runs in three phases: re-mask one contact field under a schema lock, write ten template
		/// files, then create twelve custom sub-entities. Failures in the first phase are dropped
		/// without a log entry, while failures in the later phases are logged and stop the rest.
		/// </summary>
		private void RewriteCustomEntitiesShortcut() {
			try {
				try {
					_actApplication.ActFramework.Database.LockDatabase(DatabaseLockReason.SchemaChange);
					FieldDescriptorCollection collection = _actApplication.ActFramework.Fields.GetFields(RecordType.Contact);
					FieldDescriptor fieldToFix = null;
					foreach (FieldDescriptor field in collection) {
						// The field name is matched case-insensitively, and the first match wins.
						if (!field.Name.ToLower().Equals("pad4wiz_report_content")) {
							continue;
						}

						fieldToFix = field;
						break;
					}

					if (fieldToFix != null) {
						fieldToFix.Attributes[FieldProperty.Mask] = new MaskAttribute("Underrenning");
						_actApplication.ActFramework.Fields.Save(fieldToFix);
					}
				} catch { } finally {
					// The unlock runs even when the lookup or the save throws; a failing unlock is
					// also ignored, so the file writes still run.
					try {
						_actApplication.ActFramework.Database.UnlockDatabase();
					} catch { }
				}

				string padContent = PADFileSelected;

				// Each write creates or overwrites a file in the Templates folder.
				File.WriteAllText(Path.Combine(padContent, GetResourceString(1808)), UiStrings.LocalizedTextAt36());
				File.WriteAllText(Path.Combine(padContent, GetResourceString(1850)), UiStrings.LocalizedTextAt80());
				File.WriteAllText(Path.Combine(padContent, GetResourceString(1892)), UiStrings.LocalizedTextAt124());
				File.WriteAllText(Path.Combine(padContent, GetResourceString(1934)), UiStrings.LocalizedTextAt168());
				File.WriteAllText(Path.Combine(padContent, GetResourceString(1976)), UiStrings.LocalizedTextAt212());
				File.WriteAllText(Path.Combine(padContent, GetResourceString(2024)), UiStrings.LocalizedTextAt262());
				File.WriteAllText(Path.Combine(padContent, GetResourceString(2064)), UiStrings.LocalizedTextAt304());
				File.WriteAllText(Path.Combine(padContent, GetResourceString(2150)), UiStrings.LocalizedTextAt392());
				File.WriteAllText(Path.Combine(padContent, GetResourceString(2202)), UiStrings.LocalizedTextAt446());
				File.WriteAllText(Path.Combine(padContent, GetResourceString(2256)), UiStrings.LocalizedTextAt502());

				this.AppendLogEntry("Studio Template code created.");

				// If the entity type or its manager cannot be found, the method returns without a
				// log entry and no sub-entities are created.
				CustomEntityDescriptor entityDescriptor = _actApplication.ActFramework.CustomEntities.GetEntityDescriptor(GetResourceString(2358));

				if (entityDescriptor == null) {
					return;
				}

				CustomSubEntityManager<CustomSubEntity> mutableEntities = _actApplication.ActFramework.CustomEntities.GetSubEntityManager<CustomSubEntity>(entityDescriptor);

				if (mutableEntities == null) {
					return;
				}

				// Each call skips an entity whose name already exists, so running this again
				// creates no duplicates.
				this.createSchemaEntity(mutableEntities, GetResourceString(2394), GetResourceString(2420));
				this.createSchemaEntity(mutableEntities, GetResourceString(2460), GetResourceString(2502));
				this.createSchemaEntity(mutableEntities, GetResourceString(2554), GetResourceString(2554));
				this.createSchemaEntity(mutableEntities, GetResourceString(2594), GetResourceString(2594));
				this.createSchemaEntity(mutableEntities, GetResourceString(2628), GetResourceString(2628));
				this.createSchemaEntity(mutableEntities, GetResourceString(2672), GetResourceString(2672));
				this.createSchemaEntity(mutableEntities, GetResourceString(2700), GetResourceString(2700));
				this.createSchemaEntity(mutableEntities, GetResourceString(2734), GetResourceString(2734));
				this.createSchemaEntity(mutableEntities, GetResourceString(2766), GetResourceString(2766));
				this.createSchemaEntity(mutableEntities, GetResourceString(2812), GetResourceString(2812));
				this.createSchemaEntity(mutableEntities, GetResourceString(2840), GetResourceString(2840));
				this.createSchemaEntity(mutableEntities, GetResourceString(2924), GetResourceString(2924));
				this.AppendLogEntry(GetResourceString(2960));
			} catch (Exception ex) {
				AppendLogEntry(ex.Message);
			}
		}

		private void createSchemaEntity(CustomSubEntityManager<CustomSubEntity> mutableEntities, string name, string details) {
			// Searches, with no sort order, for entities whose display-name field equals the given
			// name exactly.
			CustomEntityList<CustomSubEntity> entList = mutableEntities.GetCustomEntities(new SortCriteria[] { }, new IFilterCriteria[] {
						new ComparisonFilterCriteria(mutableEntities.GetMutableEntityFieldDescriptor(GetResourceString(3004), FieldNameType.Display),
							ComparisonFilterCriteria.Operation.EqualTo, name) } );

			if (entList == null || entList.Count == 0) {
				// The new entity gets a fixed number, the name in two fields and a constant text,
				// and is linked to the current user's contact; Update saves it.
				CustomSubEntity newEntity = mutableEntities.CreateCustomEntity();

				newEntity.CustomEntityFields[GetResourceString(3032), FieldNameType.Display] = 200.0m;
				newEntity.CustomEntityFields[GetResourceString(3004), FieldNameType.Display] = name;
				newEntity.CustomEntityFields[GetResourceString(3062), FieldNameType.Display] = name;
				newEntity.CustomEntityFields[GetResourceString(3104), FieldNameType.Display] = GetResourceString(3130);
				newEntity.SetContacts(_actApplication.ActFramework.Contacts.GetContactAsContactList(_actApplication.ActFramework.CurrentUser.Contact));

				newEntity.Update();
				AppendLogEntry(name + " added as a template.");
				return;
			}
			AppendLogEntry(name + " not added, as template already exists.");
		}

		/// <summary>
		/// Scans the contact fields first, then takes the schema lock to add what is missing. Names
		/// are lowercased before comparison, so the resource names match only if they are
		/// lowercase. Exceptions are logged and not rethrown, and the finally block always tries to
		/// unlock.
		/// </summary>
		private void UpdateCalculatedFields() {
			try {
				FieldDescriptorCollection collection = _actApplication.ActFramework.Fields.GetFields(RecordType.Contact);
				bool calculatedFieldExists = false;
				bool linkedFieldExists = false;
				FieldDescriptor sourceField = null;

				foreach (FieldDescriptor field in collection) {
					if (field.Name.ToLower() == GetResourceString(3270)) {
						calculatedFieldExists = true;
					}
					if (field.Name.ToLower() == GetResourceString(3280)) {
						linkedFieldExists = true;
					}
					// There is no break here, so if several fields match, the last one becomes the
					// source field.
					if (field.Name.ToLower() != GetResourceString(3320)) {
						continue;
					}
					sourceField = field;
				}

				_actApplication.ActFramework.Database.LockDatabase(DatabaseLockReason.SchemaChange);
				AppendLogEntry(GetResourceString(3348));

				if (!calculatedFieldExists) {
					AppendLogEntry(GetResourceString(3410));
					Application.DoEvents();
					FieldDescriptor fieldDescriptor = new FieldDescriptor(GetResourceString(3452), RecordType.Contact, FieldDataType.Number);
					fieldDescriptor.IsCalculated = true;
					fieldDescriptor.ColumnCalDefinition = GetResourceString(3462);
					fieldDescriptor.ColumnCalDisplay = GetResourceString(3572);
					_actApplication.ActFramework.Fields.Save(fieldDescriptor);
					AppendLogEntry(GetResourceString(3594));
					// The schema is refreshed after each save, so later field lookups can see the
					// new field.
					_actApplication.ActFramework.Fields.RefreshSchema();
				}

				if (!linkedFieldExists) {
					AppendLogEntry(GetResourceString(3634));
					Application.DoEvents();
					// With no existing source field, a Date field is created first and used as the
					// source of the calculated field.
					if (sourceField != null) {
						CreateCalculatedField(sourceField);
					} else {
						AppendLogEntry(GetResourceString(3706));
						AppendLogEntry(GetResourceString(3912));
						FieldDescriptor newField = new FieldDescriptor(GetResourceString(3992), RecordType.Contact, FieldDataType.Date);
						_actApplication.ActFramework.Fields.Save(newField);
						AppendLogEntry(GetResourceString(4020));
						_actApplication.ActFramework.Fields.RefreshSchema();
						CreateCalculatedField(newField);
					}
				}
			} catch (Exception ex) {
				AppendLogEntry(ex.Message);
			} finally {
				try {
					_actApplication.ActFramework.Database.UnlockDatabase();
				} catch { }
			}
		}

		/// <summary>
		/// Builds a Number calculated field from the source field's column name, e.g. for column
		/// "C1" the definition is prefix + "C1" + suffix and the display is "C1".
		/// </summary>
		private void CreateCalculatedField(FieldDescriptor sourceField) {
			FieldDescriptor fieldDescriptor = new FieldDescriptor(GetResourceString(4078), RecordType.Contact, FieldDataType.Number);
			fieldDescriptor.IsCalculated = true;
			fieldDescriptor.ColumnCalDefinition = GetResourceString(4118) + sourceField.ColumnName + GetResourceString(4162);
			fieldDescriptor.ColumnCalDisplay = sourceField.ColumnName;
			_actApplication.ActFramework.Fields.Save(fieldDescriptor);
			AppendLogEntry(GetResourceString(4214));
			_actApplication.ActFramework.Fields.RefreshSchema();
		}
		#endregion

		#region background worker
		private void objectFolder_DoWork(object sender, DoWorkEventArgs e) {
		}

		private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
		}
		#endregion

		#region GUI event handlers
		private void OnLoadSchemaImport(object sender, EventArgs e) {
			BuildSchemaObjects();
		}

		/// <summary>
		/// Stays subscribed only while RunImport runs. During that time every close request on the
		/// host form is cancelled, including one from Cancel or Close made while DoEvents pumps
		/// messages.
		/// </summary>
		private void OnParentFormClosing(object sender, FormClosingEventArgs e) {
			e.Cancel = true;
		}

		private void tabControl_SelectedIndexChanged(object sender, EventArgs e) {
			UpdateStep();
		}

		private void btnPrevious_Click(object sender, EventArgs e) {
			GoToPreviousTab();
		}

		/// <summary>
		/// The order matters: the tab changes first, which refreshes the page through UpdateStep;
		/// then the new page's action runs once and its index is recorded.
		/// </summary>
		private void btnNext_Click(object sender, EventArgs e) {
			GoToNextTab();
			RunStepAction();
			MarkStepVisited();
		}

		/// <summary>
		/// Needs the control's grandparent to be a Form; otherwise the as cast yields null and
		/// Close throws.
		/// </summary>
		private void OnCloseClick(object sender, EventArgs e) {
			(this.Parent.Parent as Form).Close();
		}

		/// <summary>
		/// The host form closes only if the user answers Yes to the confirmation.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e) {
			if (MessageBox.Show(GetResourceString(6312), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
				(this.Parent.Parent as Form).Close();
			}
		}

		private void btnFinish_Click(object sender, EventArgs e) {
			// On any tab but the last, Finish only closes the host form.
			if (tabControl.SelectedIndex != 5) {
				(this.Parent.Parent as Form).Close();
				return;
			}

			// The checkbox chooses between two resource values that are passed as the last
			// argument.
			string openOption = "";
			if (cbOpenFile.Checked) {
				openOption = GetResourceString(6422);
			} else {
				openOption = GetResourceString(6434);
			}

			string userLogOn = GetCurrentUserLogOn();
			// Starts a program from the application's base directory. Its argument string is the
			// PAD file title, the logon, this executable's path and the open option, joined by the
			// same resource separator.
			Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GetResourceString(6448)),
				string.Concat(new string[] { GetFileTitle(_actApplication.PADFileToOpen), GetResourceString(6530), userLogOn, GetResourceString(6530), Application.ExecutablePath, GetResourceString(6530), openOption }));
			// Runs after Process.Start returns; if the start throws, the application is not
			// closed.
			_actApplication.Close();
		}

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			// Runs an application command taken from a resource string.
			_actApplication.ExecuteCommand(GetResourceString(1112));
		}

		private void pnlNavigation_Paint(object sender, PaintEventArgs e) {
		}
		#endregion
	}
}
