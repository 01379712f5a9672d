/*
 * Builds the data trees behind the application's file menu pages (Open, New, Tools and Print),
 * plus training and web-example tabs that are filled in asynchronously. Each builder creates
 * FileMenuItemData nodes, nests them as containers and children, and binds each command node's
 * Command to a command property reached from the ValvoTecWindow, so clicks call back into the
 * window or its Application object. The New page scans the Templates folder and reads a
 * description from each template file through DynamicDescriptionItemData. The Open page lists
 * recent files that still exist. Training and example links come from a CfsClient query and are
 * merged into an existing tab container once the fetch completes. BlankItemHeightConverter turns a
 * window height into bottom padding.
 */
using BelneLia.ActivationDashboard.Infrastructure;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization.FileMenu;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.InContextGuidance;
using BelneLia.CommonShell.Controls.Startup;
using BelneLia.Engineering.Controls.FileMenu;
using BelneLia.InContextGuidance.CfsNet;
using ValvoTec.Images;
using Microsoft.Practices.Composite.Presentation.Commands;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace ValvoTec
{
	/// <summary>
	/// This class manage the creation of LanroVex file menu items
	/// </summary>
	public class PlusFileMenu
	{
		/// <summary>
		/// P/Invoke declaration of the Win32 ShellExecute function in shell32.dll; nShowCmd takes a
		/// Win32 show-window value and the returned handle reports success or an error code.
		/// </summary>
		[DllImport("shell32.dll", EntryPoint = "ShellExecute")]
		public static extern IntPtr ShellExecute(
						IntPtr hwnd,
						string lpOperation,
						string lpFile,
						string lpParameters,
						string lpDirectory,
						int nShowCmd);

		/// <summary>
		/// Create Open Menu tab items
		/// </summary>
		/// <param name="shellWindow">ValvoTec instance to which the tab will refer</param>
		/// <returns></returns>
		public static List<FileMenuItemData> CreateOpenMenuItemControl(ValvoTecWindow shellWindow)
		{
			// The returned list has two top-level nodes in this order: the horizontal button row,
			// then the tab container that holds the recent-files tab.
			List<FileMenuItemData> list = new List<FileMenuItemData>();
			FileMenuItemData horizontalContainer = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.HorizontalContainer, Title = "HL", Description = "", Uid = "HorizontalList" };
			list.Add(horizontalContainer);

			FileMenuItemData openFileItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.CommandButton, Title = FileMenuRes.ValvoTecOpen, Uid = "OpenCase", TooltipTitle = FileMenuRes.ValvoTecOpen, Tooltip = FileMenuRes.OpenSavedCase };
			// The command is looked up through the window's Application property on each binding
			// update; if that path cannot be resolved, WPF uses the DisableCommandFallback
			// instance as the command instead.
			BindingOperations.SetBinding(openFileItem, FileMenuItemData.CommandProperty, new Binding() { Source = shellWindow, Path = new PropertyPath("Application.FileOpenCommand"), Mode = BindingMode.OneWay, FallbackValue = new DisableCommandFallback() });
			horizontalContainer.Children.Add(openFileItem);

			FileMenuItemData loadExampleItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.CommandButton, Title = FileMenuRes.OpenLocalExample, Uid = "OpenLocalExample", TooltipTitle = FileMenuRes.OpenLocalExample, Tooltip = FileMenuRes.TooltipOpenLocalExample };
			// ShowExamplesCommand is read from the window itself, not from Application, so this
			// button works from a different source than the open button.
			BindingOperations.SetBinding(loadExampleItem, FileMenuItemData.CommandProperty, new Binding() { Source = shellWindow, Path = new PropertyPath("ShowExamplesCommand"), Mode = BindingMode.OneWay, FallbackValue = new DisableCommandFallback() });
			horizontalContainer.Children.Add(loadExampleItem);

			FileMenuItemData openMenuTabControlItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.TabControlContainer, Uid = "OpenCaseTabControl" };
			list.Add(openMenuTabControlItem);
			FileMenuItemData recentModelItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.TabControlItem, Title = FileMenuRes.RecentModels, Uid = "RecentModels", Width = 200, Tooltip = FileMenuRes.TooltipRecent };

			// GetRecentCases is a lazy iterator, so the recent list is read and filtered only when
			// the loop below enumerates it.
			IEnumerable<RecentFileItem> allRecentCases = GetRecentCases();

			// Despite the name this is a plain list; the LINQ Contains call with OrdinalIgnoreCase
			// does a linear, case-insensitive search, so "C:\A\x.bkp" and "c:\a\X.BKP" produce one
			// entry, the first one seen.
			List<string> caseItemHashSet = new List<string>();

			foreach (RecentFileItem item in allRecentCases)
			{
				// Existence is checked again here even though GetRecentCases already filtered on
				// it; only paths that still exist and have not been added yet become menu items.
				if (File.Exists(item.FilePath) && !caseItemHashSet.Contains(item.FilePath, StringComparer.OrdinalIgnoreCase))
				{

					caseItemHashSet.Add(item.FilePath);
					// The title shows the file name with its modified time on a second line, the
					// description shows the folder, and the full path is the parameter handed to
					// FileOpenCommand when the item is clicked.
					FileMenuItemData caseItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.RecentItem, Title = item.FileName + Environment.NewLine + item.ModifiedTime, Image = item.FileIcon, CommandParameter = item.FilePath, Description = Path.GetDirectoryName(item.FilePath) };
					BindingOperations.SetBinding(caseItem, FileMenuItemData.CommandProperty, new Binding() { Source = shellWindow, Path = new PropertyPath("Application.FileOpenCommand"), Mode = BindingMode.OneWay, FallbackValue = new DisableCommandFallback() });
					recentModelItem.Children.Add(caseItem);
				}
			}
			// The recent-files tab is attached after it is filled, and it is attached even when no
			// recent file qualified, leaving an empty tab.
			openMenuTabControlItem.Children.Add(recentModelItem);

			return list;
		}

		/// <summary>
		/// Create New file Menu tab items
		/// </summary>
		/// <param name="shellWindow">ValvoTec instance to which the tab will refer</param>
		/// <returns></returns>
		public static FileMenuControl CreateNewMenuItemControl(ValvoTecWindow shellWindow)
		{
			FileMenuControl control = new FileMenuControl();

			List<FileMenuItemData> list = new List<FileMenuItemData>();
			FileMenuItemData horizontalContainer = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.HorizontalContainer, Uid = "CreateNew" };

			// Each "new" button sends a template path as its parameter to the shared
			// PlusFileNewCommand; the command tells the two blank templates apart only by this
			// path.
			FileMenuItemData simulationItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.CommandButton, Title = FileMenuRes.NewSimulation, Uid = "NewSimulation", CommandParameter = ApwnApplication.MMTOPDir + "\\Templates\\BlankSimulation.apt" };
			BindingOperations.SetBinding(simulationItem, FileMenuItemData.CommandProperty, new Binding() { Source = shellWindow, Path = new PropertyPath("Application.PlusFileNewCommand"), Mode = BindingMode.OneWay, FallbackValue = new DisableCommandFallback() });
			horizontalContainer.Children.Add(simulationItem);

			FileMenuItemData batchProcessItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.CommandButton, Title = FileMenuRes.NewBatchProcess, Uid = "NewBatchProcess", CommandParameter = ApwnApplication.MMTOPDir + "\\Templates\\Blank Batch Process.apt" };
			BindingOperations.SetBinding(batchProcessItem, FileMenuItemData.CommandProperty, new Binding() { Source = shellWindow, Path = new PropertyPath("Application.PlusFileNewCommand"), Mode = BindingMode.OneWay, FallbackValue = new DisableCommandFallback() });
			horizontalContainer.Children.Add(batchProcessItem);

			// No CommandParameter is set here, so PlusFileNewCommand receives null for this
			// button.
			FileMenuItemData fromUserTemplateItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.CommandButton, Title = FileMenuRes.NewFromUserTemplate, Uid = "NewFromUserTemplate" };
			BindingOperations.SetBinding(fromUserTemplateItem, FileMenuItemData.CommandProperty, new Binding() { Source = shellWindow, Path = new PropertyPath("Application.PlusFileNewCommand"), Mode = BindingMode.OneWay, FallbackValue = new DisableCommandFallback() });
			horizontalContainer.Children.Add(fromUserTemplateItem);
			list.Add(horizontalContainer);

			// This section node collects one tab per template subfolder that holds at least one
			// matching template file.
			FileMenuItemData lanroVexTemplateTab = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.Section, Title = FileMenuRes.TitleLanroVexTemplate, FontSize = 20 };
			list.Add(lanroVexTemplateTab);

			// If the Templates folder is missing, the section stays in the list with no children.
			DirectoryInfo rootTemplatesDirectory = new DirectoryInfo(Path.Combine(SystemEnvironment.MMTOPDir, "Templates"));
			if (rootTemplatesDirectory.Exists)
			{
				string fileFilter;
				// A SystemEnvironment flag picks the template extension; the same flag is read
				// again below for the exact extension test, and both must agree.
				if (SystemEnvironment.IsAspenProperties)
				{
					fileFilter = "*.aprt";
				}
				else
				{
					fileFilter = "*.apt";
				}
				foreach (DirectoryInfo dir in rootTemplatesDirectory.GetDirectories())
				{
					// list dir contains .apt or aprt
					if (dir.EnumerateFiles(fileFilter).Any(fi => fi.Exists))
					{
						string title = null;
						// Known folder names map to localized titles; any other folder, for
						// example "Biofuels", keeps its folder name as the title. The Uid is
						// always the raw folder name.
						switch (dir.Name)
						{
							case "Air Separation":
								title = FileMenuRes.TemplatesAirSeparation;
								break;
							case "Chemicals":
								title = FileMenuRes.TemplatesChemical;
								break;
							case "Electrolytes":
								title = FileMenuRes.TemplatesElectrolytes;
								break;
							case "Gas Processing":
								title = FileMenuRes.TemplatesGasProcessing;
								break;
							case "Mining and Minerals":
								title = FileMenuRes.TemplatesMetallurgy;
								break;
							case "Specialty Chemicals and Pharmaceuticals":
								title = FileMenuRes.TemplatesPharmaceutical;
								break;
							case "Polymers":
								title = FileMenuRes.TemplatesPolymers;
								break;
							case "Refinery":
								title = FileMenuRes.TemplatesRefinery;
								break;
							case "Solids":
								title = FileMenuRes.TemplatesSolids;
								break;
							case "User":
								title = FileMenuRes.TemplatesUser;
								break;
							default:
								title = dir.Name;
								break;
						}
						FileMenuItemData template = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.TabControlItem, Title = title, Uid = dir.Name, Width = 200, FontSize = 14 };
						if (dir.Exists)
						{
							bool isAspenProperties = SystemEnvironment.IsAspenProperties;
							foreach (FileInfo file in dir.GetFiles())
							{
								// Case-insensitive exact comparison of the extension, so
								// "Plant.APT" matches ".apt" but "Plant.aptx" does not.
								if (string.Compare(file.Extension, isAspenProperties ? ".aprt" : ".apt", true) == 0)
								{
									// The title drops the extension, for example "Gas Plant.apt"
									// gives "Gas Plant". CommandParameter must be set before
									// GetDescription runs because that method opens the file named
									// by CommandParameter.
									var fileItem = new DynamicDescriptionItemData() { Type = FileMenuItemData.FileMenuItemType.TemplateItem, Title = file.Name.Substring(0, file.Name.Length - file.Extension.Length), CommandText = FileMenuRes.ValvoTecOpen, Width = 375, CommandParameter = file.FullName };
									// Reads and parses the whole template file synchronously, so
									// building this page costs one file read per template.
									fileItem.Description = fileItem.GetDescription();
									template.Children.Add(fileItem);
									BindingOperations.SetBinding(fileItem, FileMenuItemData.CommandProperty, new Binding() { Source = shellWindow, Path = new PropertyPath("Application.PlusFileNewCommand"), Mode = BindingMode.OneWay, FallbackValue = new DisableCommandFallback() });
								}
							}
						}
						lanroVexTemplateTab.Children.Add(template);
					}
				}
			}

			// SetData receives the finished tree; nodes added to the list after this call are not
			// part of what was handed over.
			control.SetData(list);

			return control;
		}

		/// <summary>
		/// Create Tools file Menu tab items
		/// </summary>
		/// <param name="shellWindow">ValvoTec instance to which the tab will refer</param>
		/// <returns></returns>
		public static FileMenuControl CreateToolMenuItemControl(ValvoTecWindow shellWindow)
		{
			List<FileMenuItemData> items = new List<FileMenuItemData>();

			FileMenuItemData versionCompareItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.CommandButton, Title = FileMenuRes.VersionCompare, Description = FileMenuRes.VersionCompareContent, Uid = "VersionCompareContent" };
			// The path goes through Application.ActiveDocument, so while there is no active
			// document the binding cannot resolve and the fallback command is used.
			BindingOperations.SetBinding(versionCompareItem, FileMenuItemData.CommandProperty, new Binding() { Source = shellWindow, Path = new PropertyPath("Application.ActiveDocument.VersionCompareCommand"), Mode = BindingMode.OneWay, FallbackValue = new DisableCommandFallback() });
			items.Add(versionCompareItem);

			FileMenuItemData editCompoundFileItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.CommandButton, Title = FileMenuRes.ValvoTecEditCompFile, Description = FileMenuRes.EditCompoundFileContent, Uid = "EditCompoundFileContent" };
			BindingOperations.SetBinding(editCompoundFileItem, FileMenuItemData.CommandProperty, new Binding() { Source = shellWindow, Path = new PropertyPath("Application.ActiveDocument.EditCompoundFileCommand"), Mode = BindingMode.OneWay, FallbackValue = new DisableCommandFallback() });
			items.Add(editCompoundFileItem);

			FileMenuControl control = new FileMenuControl();
			control.SetData(items);
			return control;
		}

		/// <summary>
		/// Create Print file Menu tab items
		/// </summary>
		/// <param name="shellWindow">ValvoTec instance to which the tab will refer</param>
		/// <returns></returns>
		public static FileMenuControl CreatePrintMenuItemControl(ValvoTecWindow shellWindow)
		{
			List<FileMenuItemData> items = new List<FileMenuItemData>();

			FileMenuItemData printPreviewGraphicItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.CommandButton, Title = FileMenuRes.ValvoTecPrintPreview, Uid = "PrintSetupGraphic" };
			// The print commands are read directly from the window rather than from Application.
			BindingOperations.SetBinding(printPreviewGraphicItem, FileMenuItemData.CommandProperty, new Binding() { Source = shellWindow, Path = new PropertyPath("PrintPreviewCommand"), Mode = BindingMode.OneWay, FallbackValue = new DisableCommandFallback() });
			items.Add(printPreviewGraphicItem);

			FileMenuItemData printReportItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.CommandButton, Title = FileMenuRes.ValvoTecPrint, Uid = "PrintSetupReport" };
			BindingOperations.SetBinding(printReportItem, FileMenuItemData.CommandProperty, new Binding() { Source = shellWindow, Path = new PropertyPath("PrintCommand"), Mode = BindingMode.OneWay, FallbackValue = new DisableCommandFallback() });
			items.Add(printReportItem);

			FileMenuItemData printSetupItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.CommandButton, Title = FileMenuRes.ValvoTecPageSetup, Uid = "PrintCurrentView" };
			BindingOperations.SetBinding(printSetupItem, FileMenuItemData.CommandProperty, new Binding() { Source = shellWindow, Path = new PropertyPath("PrintSetupCommand"), Mode = BindingMode.OneWay, FallbackValue = new DisableCommandFallback() });
			items.Add(printSetupItem);

			FileMenuControl control = new FileMenuControl();
			control.SetData(items);
			return control;
		}

		/// <summary>
		/// AddTrainingItems create a TabContainer to put links inside
		/// </summary>
		/// <param name="tabcontrol">The TabContainer to be updated</param>
		public static async Task AddTrainingItems(FileMenuItemData tabcontrol)
		{
			// Awaits the remote fetch; GetTrainingItems swallows its own errors, so an empty list
			// here covers both "no content" and "fetch failed".
			List<FileMenuItemData> list = await GetTrainingItems();

			if (list.Count > 0)
			{
				FileMenuItemData trainingMenuItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.TabControlItem, Title = FileMenuRes.ValvoTecTraining, Tooltip = FileMenuRes.TooltipTraining, Uid = "Training", Width = 200 };

				foreach (FileMenuItemData recentItem in list)
				{
					trainingMenuItem.Children.Add(recentItem);
				}
				// Update receives a single-element list holding the filled training tab.
				tabcontrol.Update(new List<FileMenuItemData>() { trainingMenuItem });
			}
			else
			{
				// On an empty result a new node carrying the same Type, Title and Uid as the tab
				// built above is passed to Remove, so it describes the same "Training" entry
				// without any children.
				FileMenuItemData trainingMenuItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.TabControlItem, Title = FileMenuRes.ValvoTecTraining, Tooltip = FileMenuRes.TooltipTraining, Uid = "Training" };
				tabcontrol.Remove(new List<FileMenuItemData>() { trainingMenuItem });
			}
		}

		/// <summary>
		/// AddExampleItems create a TabContainer to put links inside
		/// </summary>
		/// <param name="tabcontrol">The TabContainer to be updated</param>
		public static async Task AddExampleItems(FileMenuItemData tabcontrol)
		{
			// Same flow as AddTrainingItems, with the "Examples" Uid and the web-example texts.
			List<FileMenuItemData> list = await GetExamplesItems();

			if (list.Count > 0)
			{
				FileMenuItemData webExampleMenuItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.TabControlItem, Title = FileMenuRes.WebExamples, Tooltip = FileMenuRes.TooltipWebExample, Uid = "Examples", Width = 200 };

				foreach (FileMenuItemData recentItem in list)
				{
					webExampleMenuItem.Children.Add(recentItem);
				}
				tabcontrol.Update(new List<FileMenuItemData>() { webExampleMenuItem });
			}
			else
			{
				FileMenuItemData webExampleMenuItem = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.TabControlItem, Title = FileMenuRes.WebExamples, Tooltip = FileMenuRes.TooltipWebExample, Uid = "Examples" };
				// The node passed to Remove mirrors the Title and Uid of the "Examples" tab built
				// in the other branch.
				tabcontrol.Remove(new List<FileMenuItemData>() { webExampleMenuItem });
			}
		}

		/// <summary>
		/// Get Examples Link from Aspen Exchange
		/// </summary>
		/// <returns></returns>
		public static async Task<List<FileMenuItemData>> GetExamplesItems()
		{
			List<FileMenuItemData> items = new List<FileMenuItemData>();
			try
			{
				// The fixed numeric id is turned into a context id for the CfsClient query; the
				// training list uses a different id with otherwise identical code.
				string contextId = InContextGuidanceManager.FindInContextGuidanceContextId(49700);

				CfsResponse<IndexedContent> indexedContent = await CfsClient.GetIndexedContentAsync(CfsProductName.AspenManager, CfsProductVersion.V9_0, contextId);
				if (indexedContent?.Data != null)
				{
					// Each indexed content item becomes one clickable link; the item order follows
					// ContextItems.
					foreach (IndexedContentItem item in indexedContent.Data.ContextItems)
					{
						// Every link gets its own command that opens its URL parameter in a
						// browser; any exception from OpenBrowser is discarded, so a failed open
						// does nothing visible.
						DelegateCommand<string> spawnCommand = new DelegateCommand<string>((url) =>
						{
							try
							{
								BelneLia.InContextGuidance.ExchangeIntegration.ExchangeAdapter.Default.OpenBrowser(url);
							}
							catch (Exception)
							{
								return;
							}
						});

						FileMenuItemData itemLink = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.RecentItem, Title = item.Title, Description = item.Description, Command = spawnCommand, CommandParameter = item.URL };
						// The image is bound to the content item's LargeIcon rather than copied,
						// so the link shows whatever value LargeIcon has when the binding reads
						// it.
						BindingOperations.SetBinding(itemLink, FileMenuItemData.ImageProperty, new Binding() { Source = item, Path = new PropertyPath("LargeIcon") });

						items.Add(itemLink);
					}
				}
			}
			catch (Exception)
			{
				// ignore
			}
			// Any exception during lookup, fetch or building is ignored, and the links added
			// before the failure are still returned, so the result may be empty or partial.
			return items;
		}

		/// <summary>
		/// Get Training Link from Aspen Exchange
		/// </summary>
		/// <returns></returns>
		public static async Task<List<FileMenuItemData>> GetTrainingItems()
		{
			List<FileMenuItemData> items = new List<FileMenuItemData>();
			try
			{
				// Uses a different fixed id from GetExamplesItems to select the training context.
				string contextId = InContextGuidanceManager.FindInContextGuidanceContextId(49701);

				CfsResponse<IndexedContent> indexedContent = await CfsClient.GetIndexedContentAsync(CfsProductName.AspenManager, CfsProductVersion.V9_0, contextId);
				if (indexedContent?.Data != null)
				{
					foreach (IndexedContentItem item in indexedContent.Data.ContextItems)
					{
						DelegateCommand<string> spawnCommand = new DelegateCommand<string>((url) =>
						{
							try
							{
								BelneLia.InContextGuidance.ExchangeIntegration.ExchangeAdapter.Default.OpenBrowser(url);
							}
							catch (Exception)
							{
								return;
							}
						});

						FileMenuItemData itemLink = new FileMenuItemData() { Type = FileMenuItemData.FileMenuItemType.RecentItem, Title = item.Title, Description = item.Description, Command = spawnCommand, CommandParameter = item.URL };
						BindingOperations.SetBinding(itemLink, FileMenuItemData.ImageProperty, new Binding() { Source = item, Path = new PropertyPath("LargeIcon") });

						items.Add(itemLink);
					}
				}
			}
			catch (Exception)
			{
				// ignore
			}
			// As with the examples, an exception leaves whatever links were already built in the
			// returned list.
			return items;
		}

		#region Help function
		/// <summary>
		/// Get Recent open files
		/// </summary>
		/// <returns></returns>
		static IEnumerable<RecentFileItem> GetRecentCases()
		{
			// A null MRU list yields an empty sequence rather than throwing.
			if (SystemEnvironment.MostRecentlyUsedFiles != null)
			{
				foreach (string item in SystemEnvironment.MostRecentlyUsedFiles)
				{
					if (File.Exists(item))
					{
						// Only paths that exist at enumeration time are yielded, each paired with
						// an icon chosen from its extension.
						yield return new RecentFileItem(item, GetFileIcon(item));
					}
				}
			}
		}

		/// <summary>
		/// Get the Recent file icon
		/// </summary>
		/// <param name="filePath">file path</param>
		/// <returns></returns>
		static ImageSource GetFileIcon(string filePath)
		{
			// The extension is upper-cased, so "case.apwz" matches ".APWZ". A path with no
			// extension gives an empty string and, like any unlisted extension, returns a null
			// image.
			switch (System.IO.Path.GetExtension(filePath).ToUpper())
			{
				case ".BKP":
					return ImageResources.LanroVexBackupFileIcon;

				case ".APW":
					return ImageResources.LanroVexAPWIcon;
				case ".APWZ":
					return ImageResources.LanroVexAPWZIcon;

				case ".APT":
					return ImageResources.LanroVexAPTIcon;

				case ".INP":
					return ImageResources.LanroVexInputFileIcon;

				case ".APRBKP":
					return ImageResources.APropertyBackBackupFileIcon;

				case ".APRT":
					return ImageResources.APropertyTemplateFileIcon;
				case ".APRINP":
					return ImageResources.APropertyInputFileIcon;

				case ".APROP":
					return ImageResources.APropertyDocumentIcon;

				case ".APROPZ":
					return ImageResources.APropertyCompoundIcon;
				default:
					return null;
			}
		}
		#endregion
	}

	/// <summary>
	/// Class to parse file to get description content
	/// </summary>
	public class DynamicDescriptionItemData : FileMenuItemData
	{
		/// <summary>
		/// get description information from the template file
		/// </summary>
		/// <returns></returns>
		public string GetDescription()
		{
			// Starts empty and is filled with the entire file text.
			string content = "";
			// CommandParameter must already hold the template's full path; the constructor and
			// ReadToEnd throw if the file cannot be opened, and this method does not catch that.
			using (StreamReader reader = new StreamReader(@CommandParameter.ToString()))
			{
				content += reader.ReadToEnd();
			}

			// CRLF pairs are removed so a description that spans several lines of the file can be
			// matched as one run of text.
			content = content.Replace("\r\n", "");
			// The marker ends with an opening quote, so the text right after it is already inside
			// a quoted string.
			string reg = "? \\ DESCRIP DESCRIP = ( \"";

			// If the marker is absent, the whole file text with CRLF pairs removed is returned as
			// the description.
			int index = content.IndexOf(reg);

			if (index != -1)
			{
				content = content.Substring(index + reg.Length);

				// Starts true because the marker consumed the opening quote. Each quote toggles
				// the state, and a ')' outside quotes ends the description.
				bool inQuote = true;
				for (int i = 0; i < content.Length; i++)
				{
					if (content[i] == '\"')
					{
						inQuote = !inQuote;
						continue;
					}
					else if (content[i] == ')')
					{
						if (inQuote == false)
						{
							// Cuts at i - 1, which drops the closing quote before the ')' as well;
							// the new length is below i, so the loop ends. Trace: text `One"
							// "Two")` keeps `One" "Two`.
							content = content.Substring(0, i - 1);
						}
					}
				}
				// Adjacent quoted strings become separate lines: `One" "Two` becomes "One" and
				// "Two" on two lines. Any remaining quote is also turned into a line break.
				content = content.Replace("\" \"", "\n");
				content = content.Replace("\"", "\n");
			}
			return content;
		}
	}

	/// <summary>
	/// This class generate dynamic bottom padding when window height change
	/// </summary>
	public class BlankItemHeightConverter : IValueConverter
	{
		#region IValueConverter Members

		/// <summary>
		/// Convert
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Stays zero unless the value is a double with enough space.
			double leftPadding = 0;
			if (value is double)
			{
				// Unboxes the double that the type test above already confirmed; any other value
				// type returns a zero Thickness.
				double height = ((double?)value).Value;
				const double panelHeight = 473; // this value is hard coded in the XMAL as the container tab control height
				double availableSpace = height - panelHeight;
				// Keeps a 10-unit margin. Example: height 600 gives 127 available and 117 padding,
				// while height 480 gives 7 available and no padding.
				if (availableSpace > 10)
				{
					leftPadding = availableSpace - 10;
				}
			}
			// The computed amount is the fourth Thickness argument, so it pads only the bottom
			// edge.
			return new Thickness(0, 0, 0, leftPadding);
		}

		/// <summary>
		/// Convert back
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// One-way only; the padding cannot be turned back into a height.
			throw new NotSupportedException();
		}

		#endregion
	}
}
