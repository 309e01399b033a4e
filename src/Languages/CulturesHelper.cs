using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.IO;
using System.Xml;




namespace Norremex.Languages
{
	/// <summary>
	/// Scans the language folder once per process and keeps the result in static fields, so every
	/// instance shares one language list.
	/// </summary>
	public class CulturesHelper : INotifyPropertyChanged
	{
		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
		/// <summary>
		/// This is set only when the folder exists, so a missing folder is searched again by each
		/// new instance.
		/// </summary>
		private static bool _isFoundInstalledLanguage = false;
		private static string _resourcePrefix = "Lang";
		private static string _languageFolder = "Languages";


		public CulturesHelper()
		{
			//搜索系統中有支援的語言資料夾
			if (!_isFoundInstalledLanguage)
			{
				LanguageInfo languageInfo;

				string dir = String.Format("{0}\\{1}", Environment.CurrentDirectory, _languageFolder);

				if (Directory.Exists(dir))
				{
					Log.ToConsole(LogMsgType.Normal, "語系檔資料夾 : " + dir);
					// The file name must start with the prefix; the extension check ignores case.
					List<string> files = Directory.GetFiles(dir).Where(s => Path.GetFileName(s).StartsWith(_resourcePrefix) && s.ToLower().EndsWith("xml")).ToList();
					Log.ToConsole(LogMsgType.Normal, "資料夾內檔案數量 : " + files.Count);
					string name;
					foreach (string file in files)
					{
						try
						{
							// Example: "...\Languages\Lang.en-US.xml" loses its extension, and the
							// text after the last dot gives "en-US".
							name = Path.GetFileNameWithoutExtension(file);
							name = name.Substring(name.LastIndexOf(".") + 1);
							Log.ToConsole(LogMsgType.Normal, "檔案 : " + name);
							languageInfo = LanguageInfo.GetLanguageInfo(name);//找不到的話，回傳noen
							if (languageInfo != null)
							{
								Log.ToConsole(LogMsgType.Normal, "找到語系檔 : " + languageInfo.Name);
								_supportedLanguages.Add(languageInfo);
							}
						}
						catch (ArgumentException)
						{
							// A file whose name yields an invalid culture is logged and skipped,
							// and the scan goes on with the next file.
							Log.ToConsole(LogMsgType.Normal, "CulturesHelper Error : ArgumentException"); //Lang.en-US.xml
						}

					}
					_isFoundInstalledLanguage = true;
				}


				if (_supportedLanguages.Count > 0)
				{

					string selectedLanguage = Norremex.APSM.Properties.Settings.Default.DefaultLanguage;

					// An empty saved setting falls back to the operating system culture name.
					if (selectedLanguage == null || selectedLanguage.Equals(""))
					{
						selectedLanguage = System.Globalization.CultureInfo.CurrentCulture.Name;
						Log.ToConsole(LogMsgType.Normal, "系統語系:" + selectedLanguage);

					}

					//Get the guessed language and handle if not found LanguageInfo
					SelectedLanguage = LanguageInfo.GetLanguageInfo(selectedLanguage);
					// The guess must also be in the scanned list, or en-US is used. ChangeLanguage
					// still applies a language only if it is in that list.
					if (SelectedLanguage == null || !_supportedLanguages.Contains(SelectedLanguage))
					{
						SelectedLanguage = LanguageInfo.GetLanguageInfo("en-US");
						Log.ToConsole(LogMsgType.Normal, "找不到語系檔案，改用語系:" + SelectedLanguage.Name);
					}
					//Set the Language on Application settings				
					Norremex.APSM.Properties.Settings.Default.DefaultLanguage = SelectedLanguage.Name;
					Norremex.APSM.Properties.Settings.Default.Save();
				}
			}
			else if (_supportedLanguages.Count > 0)
			{
				// A later instance shows the language that is already applied and saved.
				selectedLanguage = LanguageInfo.GetLanguageInfo(Norremex.APSM.Properties.Settings.Default.DefaultLanguage);
			}
		}

		private static List<LanguageInfo> _supportedLanguages = new List<LanguageInfo>();

		/// <summary>
		/// Returns the list of supported languages
		/// </summary>
		public static List<LanguageInfo> SupportedLanguages
		{
			get { return _supportedLanguages; }
		}


		/// <summary>
		/// Returns the Provider of the xml resource
		/// </summary>
		private static XmlDataProvider _xmlDataProvider;

		/// <summary>
		/// Looks up the provider lazily, on first use. FindResource throws if the application
		/// defines no "xmlLanguageProvider" resource.
		/// </summary>
		public static XmlDataProvider LanguageProvider
		{
			get
			{


				if (_xmlDataProvider == null)
				{

					_xmlDataProvider = ((XmlDataProvider)Application.Current.FindResource("xmlLanguageProvider"));


				}
				return _xmlDataProvider;
			}
		}



		/// <summary>
		/// Store the current language info
		/// </summary>
		private LanguageInfo selectedLanguage;

		/// <summary>
		/// Returns the current or changes the current language. When Language is changed then OnPropertyChanged is executed
		/// </summary>
		public LanguageInfo SelectedLanguage
		{
			get { return selectedLanguage; }
			// The file is loaded before PropertyChanged is raised, so listeners already see the
			// new document.
			set
			{
				selectedLanguage = value;
				ChangeLanguage(selectedLanguage);
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("SelectedLanguage"));
				}
			}
		}


		/// <summary>
		/// Changes the default language
		/// </summary>
		/// <param name="obj"></param>
		/// 
		public static void ChangeLanguage(object obj)
		{
			// A null or unsupported language is ignored. An object that is not a LanguageInfo
			// makes the cast throw.
			LanguageInfo languageInfo = (LanguageInfo)obj;
			//Validate the code
			if ((languageInfo != null) && (_supportedLanguages.Contains(languageInfo)))
			{
				// Example: "<current dir>\Languages\Lang.en-US.xml". It must match the name
				// pattern the constructor scans.
				string path = String.Format("{0}\\{1}\\{2}.{3}.xml", Environment.CurrentDirectory, _languageFolder, _resourcePrefix, languageInfo.Name);

				//Create a new fileStream
				FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);

				//Create a new xmlDocument
				XmlDocument doc = new XmlDocument();
				// With no resolver, external DTDs and entities in the language file are not
				// fetched.
				doc.XmlResolver = null;
				try
				{
					doc.Load(stream);
				}
				finally
				{
					//Dispose the instance of stream
					stream.Dispose();
				}


				//Change the XmlDataProvider.Document
				{
					LanguageProvider.Document = doc;

					//save the last user configuration
					Norremex.APSM.Properties.Settings.Default.DefaultLanguage = languageInfo.Name;
					Norremex.APSM.Properties.Settings.Default.Save();

					// Refresh makes bindings on the provider read the newly assigned document.
					LanguageProvider.Refresh();

				}
			}
		}

	}
}
