/*
 * Static helpers that read and update three encrypted XML stores in the local user's app data. The
 * first is the file-transfer config, a ServiceTools root with one entry per tool, including
 * DASHBOARD's DeleteData and OutOfSequenceFiles and each tool's UploadQueue. The second is the
 * DSMUsers users file, and the third is a DRM file for each technician. File-transfer reads
 * decrypt the whole file on every call, while the users file and the most recently requested
 * technician's DRM are cached in static properties. Changes to the file-transfer config and users
 * file are encrypted, written to a stage file by WriteToFile, checked by a validator and only then
 * copied over the live file by UpdateConfigFileFromStage; DRM changes are written straight to
 * their file. Every WriteToFile attempt clears both caches, and writers that find the config or a
 * tool entry missing create it and call themselves again so the inner call does the single save.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;

using Castle.Core.Logging;

using VALTEMEX.Core;
using System.Configuration;
using System.Xml.Linq;

using DSMUtilities.ServiceTool;

using DSMUpdateAgent.Client;

using PRIRONOR.TD.Contracts.Tokens;

using Microsoft.Practices.ServiceLocation;
using DsmConfigurationData = ClientUtilities.DsmConfigurationData;

#endregion

namespace DSMUtilities
{
	public static class Utilities
	{
		/// <summary>
		/// Shared, mutable settings object read at call time by the directory, backlog-day,
		/// touchscreen and user-name helpers below, so changes made to its properties elsewhere are
		/// seen by later calls.
		/// </summary>
		public static DsmConfigurationData ConfigurationData = new DsmConfigurationData();

		/// <summary>
		/// Number of allowed uses if operating in indirect mode
		/// </summary>
		public const int GracePeriodUsesIndirect = 5;

		/// <summary>
		/// Number of allowed uses if operating in direct mode
		/// </summary>
		public const int GracePeriodUsesDirect = 3;

		/// <summary>
		/// The only token validation outcomes IsTokenValid accepts; any other result counts as
		/// invalid.
		/// </summary>
		private static TokenValidationResult?[] AcceptableValidationResults = new TokenValidationResult?[]
																				  {
																					  TokenValidationResult.SecondTokenWithinValidTime,
																					  TokenValidationResult.AsymmetricTokenValidationSuccess
																				  };

		//null if the file does not exist
		private static XmlDocument _dsmUsers;

        #region fun

        /// <summary>
        /// Queues deleteItem in the DASHBOARD entry's DeleteData list of the file-transfer config.
        /// An item is appended when DeleteData does not exist yet, or when some queued item of the
        /// same Type has a key with the same Name but a different Value; otherwise the method
        /// returns without writing. For example, with Type "A" and key Id=1 queued, a new "A" with
        /// Id=2 is appended while a new "A" with Id=1 is not.
        /// </summary>
        public static void AddNodeToDeleteQueue(DeleteData deleteItem)
		{
			// Cleared on the create-and-retry path so that only the recursive call saves.
			var xmlSave = true;
			var doc = new XmlDocument();
			var fileTransferFilePath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;

			if (File.Exists(fileTransferFilePath))
			{
				TextReader tr = new StreamReader(fileTransferFilePath);
				doc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
				tr.Close();

				// If no entry's name upper-cases to DASHBOARD, the loop ends with no change and
				// the unchanged document is still written back below.
				foreach (XmlNode node in doc["ServiceTools"].ChildNodes)
				{
					if (node.Attributes["name"].Value.ToUpper() == "DASHBOARD")
					{
						var deleteDataNode = node["DeleteData"];
						var existingNode = false;
						var isSaveNode = false;
						if (deleteDataNode == null)
						{
							deleteDataNode = doc.CreateElement("DeleteData");
							existingNode = true; //add a node to a new DeleteData node
							isSaveNode = true;
						}
						else
						{
							foreach (XmlNode deleteItemNode in deleteDataNode.ChildNodes)
							{
								// Matching is per key name: every key of every queued item with
								// this Type is compared against every key of deleteItem, and a
								// single differing value is enough to set the flag.
								if (deleteItemNode["Type"].InnerText == deleteItem.Type)
								{
									foreach (XmlNode keyXmlNode in deleteItemNode["Keyes"].ChildNodes)
									{
										foreach (var keyValue in deleteItem.Keyes)
										{
											if (keyXmlNode["Name"].InnerText == keyValue.Name)
											{
												if (keyXmlNode["Value"].InnerText != keyValue.Value)
												{
													existingNode = true; //deleteItem exists and the value is different
												}
											}
										}
									}
								}
							}
						}

						if (existingNode)
						{
							var newDeleteItemNode = doc.CreateElement("DeleteItem");
							var keyes = doc.CreateElement("Keyes");
							var type = doc.CreateElement("Type");
							type.InnerText = deleteItem.Type;
							foreach (var key in deleteItem.Keyes)
							{
								var keyNode = doc.CreateElement("Key");
								var name = doc.CreateElement("Name");
								var value = doc.CreateElement("Value");
								name.InnerText = key.Name;
								value.InnerText = key.Value;
								keyNode.AppendChild(name);
								keyNode.AppendChild(value);
								keyes.AppendChild(keyNode);
							}
							newDeleteItemNode.AppendChild(type);
							newDeleteItemNode.AppendChild(keyes);

							deleteDataNode.AppendChild(newDeleteItemNode);
							if (isSaveNode) //deleteDataNode is a node from a new ServiceTools node
							{
								// A newly created DeleteData element is attached to the tool entry
								// only here, after its first item has been added.
								node.AppendChild(deleteDataNode);
							}
						}
						else
						{
							//we don't want to save since we don't have a new node to add
							return;
						}
						break;
					}
				}
			}
			else
			{
				// Without a config file, a fresh one holding only the DASHBOARD entry is written
				// first, then the method calls itself to add the item to it.
				CreateFileTransferConfig();
				AddNodeToDeleteQueue(deleteItem);
				xmlSave = false;
			}

			if (xmlSave)
			{
				// The whole document is encrypted, written to the stage path, checked by
				// IsFileTransferFileCorrect and only then copied over the live file.
				var encryptedString = Encryption.Encrypt(doc.InnerXml);
				var stagePath = StaticUtilities.GetLocalUserAppDataStageFileTransferFilePath;
				WriteToFile(stagePath, encryptedString);
				UpdateConfigFileFromStage(stagePath, fileTransferFilePath, x => IsFileTransferFileCorrect(x));
			}
		}

		/// <summary>
		/// A queued delete request: an item type plus the name/value keys that identify the record,
		/// stored as Type and Keyes/Key/Name/Value elements.
		/// </summary>
		public class DeleteData
		{
			public List<KeyValuePair> Keyes { get; set; }
			public string Type { get; set; }
		}

		/// <summary>
		/// Value equality on Name and Value, both compared ordinally and case-sensitively by
		/// string.Equals, so a null Name equals only another null Name.
		/// </summary>
		public class KeyValuePair : IEquatable<KeyValuePair>
		{
			public string Name { get; set; }
			public string Value { get; set; }

			public bool Equals(KeyValuePair other)
			{
				if (ReferenceEquals(null, other))
				{
					return false;
				}
				if (ReferenceEquals(this, other))
				{
					return true;
				}
				return string.Equals(Name, other.Name) && string.Equals(Value, other.Value);
			}

			public override bool Equals(object obj)
			{
				if (ReferenceEquals(null, obj))
				{
					return false;
				}
				if (ReferenceEquals(this, obj))
				{
					return true;
				}
				if (obj.GetType() != GetType())
				{
					return false;
				}
				return Equals((KeyValuePair)obj);
			}

			/// <summary>
			/// Multiplies the Name hash by 397 and XORs in the Value hash; unchecked lets the
			/// multiplication wrap on overflow instead of throwing. Null parts hash as 0, so two
			/// pairs with both parts null share hash 0, which agrees with Equals.
			/// </summary>
			public override int GetHashCode()
			{
				unchecked
				{
					return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ (Value != null ? Value.GetHashCode() : 0);
				}
			}
		}

		// Copies the staging file to the to the config file (if valid file) and then deletes the staging file.
		public static void UpdateConfigFileFromStage(string sourcePath, string targetPath, Func<string, bool> isFileCorrect)
		{
			// When no stage file exists nothing happens and the target keeps its contents.
			if (File.Exists(sourcePath))
			{
				if (isFileCorrect(sourcePath))
				{
					//file is good - add or update the config file and remove the stagin file
					try
					{
						// Copy overwrites the target, and the stage file is removed only after the
						// copy succeeds; if either step throws, the exception reaches the caller.
						File.Copy(sourcePath, targetPath, true);
						File.Delete(sourcePath);
					}
					catch
					{
						//the staging file is kept so it can be re-loaded later
						throw;
					}
				}
				else
				{
					//corrupted file we don't want to keep it
					try
					{
						// An invalid stage file is removed so it is never copied, and the live
						// file keeps its previous contents.
						File.Delete(sourcePath);
					}
					catch
					{
						//doesn't matter, it will be overwritten next time we add a new tool
					}
				}
			}
		}

		/// <summary>
		/// Appends an empty ServiceTool entry whose name attribute is the tool's description. It
		/// does not look for an existing entry first, so two calls add two entries;
		/// UpdateFileTransferAttribute calls it only after failing to find one.
		/// </summary>
		public static void AddServiceToolToFileTransferConfig(ServiceTools serviceTool)
		{
			var doc = new XmlDocument();
			var fileTransferFilePath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;

			// When the config file is absent nothing is appended, and the empty document goes
			// through the same stage-and-validate path.
			if (File.Exists(fileTransferFilePath))
			{
				TextReader tr = new StreamReader(fileTransferFilePath);
                doc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
				tr.Close();

				var newNode = doc.CreateElement("ServiceTool");
				var attribute = doc.CreateAttribute("name");
				attribute.Value = serviceTool.GetDescription();

				newNode.Attributes.Append(attribute);
				
				doc["ServiceTools"].AppendChild(newNode);
			}

			var stagePath = StaticUtilities.GetLocalUserAppDataStageFileTransferFilePath;
			var encryptedString = Encryption.Encrypt(doc.InnerXml);
			WriteToFile(stagePath, encryptedString);

			UpdateConfigFileFromStage(stagePath, fileTransferFilePath, x => IsFileTransferFileCorrect(x));
		}

		/// <summary>
		/// Removes the first UploadQueue child whose name attribute matches uploadFileName ignoring
		/// case, in each ServiceTool entry whose name matches the tool's description. Returns true
		/// and saves through the stage file only if something was removed; a missing file, entry or
		/// queue returns false with no write.
		/// </summary>
		public static bool ClearFileFromUploadQueue(ServiceTools serviceTool, string uploadFileName)
		{
			var result = false;
			var doc = new XmlDocument();
			var fileTransferFilePath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;

			if (File.Exists(fileTransferFilePath))
			{
				TextReader tr = new StreamReader(fileTransferFilePath);
				doc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
				tr.Close();

				foreach (XmlNode node in doc["ServiceTools"].ChildNodes)
				{
					if (node.Attributes["name"].Value.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
					{
						var upQueueNode = node["UploadQueue"];
						if (upQueueNode != null)
						{
							foreach (XmlNode upNode in upQueueNode.ChildNodes)
							{
								if (upNode.Attributes["name"].Value.ToLower() == uploadFileName.ToLower())
								{
									upQueueNode.RemoveChild(upNode);
									result = true;
									// Leaving the inner loop right after RemoveChild stops
									// enumeration of the child list that was just changed, so at
									// most one file is removed per matching entry.
									break;
								}
							}
						}
					}
				}
			}
			if (result)
			{
				var stagePath = StaticUtilities.GetLocalUserAppDataStageFileTransferFilePath;
				WriteToFile(stagePath, Encryption.Encrypt(doc.InnerXml));

				UpdateConfigFileFromStage(stagePath, fileTransferFilePath, x => IsFileTransferFileCorrect(x));
			}
			return result;
		}

		/// <summary>
		/// Builds a new config with an XML declaration, a ServiceTools root and a single DASHBOARD
		/// entry, and saves it through the stage file, replacing any existing config. The add and
		/// update methods call this when the config file is missing and then call themselves again.
		/// </summary>
		public static void CreateFileTransferConfig()
		{
			var doc = new XmlDocument();
			var dec = doc.CreateXmlDeclaration("1.0", "utf-8", null);
			// DocumentElement is still null at this point, so the declaration is simply placed
			// first in the document.
			doc.InsertBefore(dec, doc.DocumentElement);
			var toolsNode = doc.CreateElement("ServiceTools");
			var toolNode = doc.CreateElement("ServiceTool");
			var attribute = doc.CreateAttribute("name");
            attribute.Value = "DASHBOARD"; 
			toolNode.Attributes.Append(attribute);

			toolsNode.AppendChild(toolNode);
			doc.AppendChild(toolsNode);
			var fileTransferFilePath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;
			var stagePath = StaticUtilities.GetLocalUserAppDataStageFileTransferFilePath; 
			var encryptedString = Encryption.Encrypt(doc.InnerXml);
			WriteToFile(stagePath, encryptedString);
			UpdateConfigFileFromStage(stagePath, fileTransferFilePath, x => IsFileTransferFileCorrect(x));
		}

		/// <summary>
		/// True only when the DASHBOARD entry has a DeleteData element with at least one child; a
		/// missing file, entry or element gives false.
		/// </summary>
		public static bool DataToDeleteExists()
		{
			var result = false;
			var doc = new XmlDocument();
			var fileTransferFilePath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;

			if (File.Exists(fileTransferFilePath))
			{
				using (TextReader tr = new StreamReader(fileTransferFilePath))
				{
					doc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
				}

				foreach (XmlNode node in doc["ServiceTools"].ChildNodes)
				{
					if (node.Attributes["name"].Value.ToUpper() == "DASHBOARD")
					{
						var deleteDataNode = node["DeleteData"];
						if (deleteDataNode != null)
						{
							if (deleteDataNode.ChildNodes.Count > 0)
							{
								result = true;
								break;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The token is computed from the local current time, so the result depends on when it is
		/// called; IsTokenValid checks tokens through the registered token store.
		/// </summary>
		public static string GenerateToken()
		{
			var token = LaunchToken.ComputeToken(DateTime.Now, ServiceTools.MiraCal);
			return token;
		}

		/// <summary>
		/// Reads ConfigurationSettings/attributeName from the DRM application entry whose Name
		/// matches the tool's description, ignoring case. The loop does not stop at a match, so if
		/// several entries match, the last one holding the element wins; anything missing yields an
		/// empty string.
		/// </summary>
		public static string GetApplicationAttributeFromDrm(string technicianId, ServiceTools serviceTool, string attributeName)
		{
			var result = "";
			var doc = GetUserDrm(technicianId);
			if (doc != null)
			{
				foreach (XmlNode appNode in doc["DRM"]["ApplicationSettings"].ChildNodes)
				{
					if (appNode.Attributes["Name"].Value.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
					{
						var confNode = appNode["ConfigurationSettings"];
						if (confNode != null && attributeName != null && confNode[attributeName] != null)
						{
							result = confNode[attributeName].InnerText;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Extension method on a technician ID that re-parses the cached DRM as LINQ to XML and
		/// returns the first ApplicationSettings element at any depth. It returns null when there
		/// is no DRM file or no such element. The returned element belongs to a separate copy, so
		/// editing it changes neither the cache nor the file.
		/// </summary>
		public static XElement GetApplicationSettings(this string technicianId)
		{
			var xmlDocument = GetUserDrm(technicianId);
			if (xmlDocument == null)
            {
                return null;
            }
			var document = XDocument.Parse(xmlDocument.OuterXml);
			if (document == null)
            {
                return null;
            }
			return document.Descendants("ApplicationSettings").FirstOrDefault();
		}

		/// <summary>
		/// Returns the file version of the tool's located executable, or an empty string when no
		/// path is found or any step throws; failures are logged with both the tool and the path.
		/// </summary>
		public static string GetAssemblyVersion(ServiceTools serviceTool, ILogger logger)
		{
			var result = "";
			var servicePath = "";
			try
			{
				servicePath = ServiceToolPaths.LocateServiceTool(serviceTool, logger);
				if (!string.IsNullOrEmpty(servicePath))
				{
					result = FileVersionInfo.GetVersionInfo(servicePath).FileVersion;
				}
			}
			catch (Exception e)
			{
				result = "";
				logger.Error(string.Format("Collection of version failed for service tool: '{0}', Service Tool path: '{1}'", serviceTool, servicePath), e);
			}
			return result;
		}

		/// <summary>
		/// Returns the smallest AuthenticationPeriod among DRM application entries other than DSM,
		/// or -1 when there is no DRM or no value parses as an integer. For example, entries of 30,
		/// 14 and "x" yield 14. The DSM entry is recognised by the first attribute of each entry,
		/// whatever that attribute is named.
		/// </summary>
		public static int GetAuthenticationPeriod(string userName)
		{
			var period = -1;
			var doc = GetUserDrm(userName);
			if (doc != null)
			{
				foreach (XmlNode appNode in doc["DRM"]["ApplicationSettings"].ChildNodes)
				{
					if (!appNode.Attributes[0].Value.Equals(ServiceTools.DSM.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
					{
						int attributeValue;
						if (int.TryParse(appNode["ConfigurationSettings"]["AuthenticationPeriod"].InnerText, out attributeValue))
						{
							// -1 marks that nothing has been found yet, so the first parsed value
							// is taken as is and later ones replace it only when smaller.
							if (period == -1)
							{
								period = attributeValue;
							}
							else if (attributeValue < period)
							{
								period = attributeValue;
							}
						}
					}
				}
			}
			return period;
		}

		/// <summary>
		/// Config, result and setup folders hang off ConfigurationData.DsmInstallDirectory, while
		/// GetDsmInstallDirectory derives its folder from the executing assembly's location;
		/// nothing in this class ties the two together.
		/// </summary>
		public static string GetConfigDirectory()
		{
			return Path.Combine(ConfigurationData.DsmInstallDirectory, "config");
		}

		/// <summary>
		/// Chooses the EULA file to show from DSM\EULA under local app data, using file names that
		/// contain an _LANG_ part. It finds the highest-sorting file for the current culture's
		/// three-letter language and the highest-sorting English (ENG or ENU) file, then compares
		/// the text after their last underscore; the local file wins when that text sorts equal or
		/// higher. With no EULA folder the app data folder itself is returned, and with an empty
		/// folder the EULA folder path is returned.
		/// </summary>
		public static string GetDefaultEula()
		{
			string EULAPath = Path.Combine(StaticUtilities.LocalUserAppDataPath, @"DSM\EULA\");
			var sourceInfo = new DirectoryInfo(EULAPath);
			var result = "";
			if (sourceInfo.Exists)
			{
				var ComputerCulture = System.Globalization.CultureInfo.CurrentCulture.ThreeLetterISOLanguageName.ToUpper();
				var computerEula = string.Empty;
				var businessEula = string.Empty;

				// English cultures are skipped here because English files are gathered into
				// businessEula below.
				if (ComputerCulture != "ENG" && ComputerCulture != "ENU")
				{
					string searchString = "*_" + ComputerCulture + "_*";
					foreach (FileInfo file in sourceInfo.GetFiles(searchString))
					{
						// A CompareTo result of 1 means the name sorts after the current best
						// under the current culture's rules, so the loop keeps the highest-sorting
						// name.
						if (file.Name.CompareTo(computerEula) == 1)
						{
							computerEula = file.Name;
						}

					}
				}

				foreach (FileInfo file in sourceInfo.GetFiles("*_ENG_*").Union(sourceInfo.GetFiles("*_ENU_*")))
				{
					if (file.Name.CompareTo(businessEula) == 1)
					{
						businessEula = file.Name;
					}
				}

				string EULAfilePath;
				if (computerEula == "")
				{
					EULAfilePath = businessEula;
				}
				else
				{
					if (businessEula == "")
					{
						EULAfilePath = computerEula;
					}
					else
					{
						// Example: a local EULA_DEU_2.rtf against EULA_ENG_3.rtf compares "_2.rtf"
						// with "_3.rtf", which sorts lower, so the English file is used; equal
						// suffixes keep the local file.
						if (computerEula.Substring(computerEula.LastIndexOf("_")).CompareTo(businessEula.Substring(businessEula.LastIndexOf("_"))) != -1)
						{
							EULAfilePath = computerEula;
						}
						else
						{
							EULAfilePath = businessEula;
						}
					}
				}
				result = Path.Combine(@"DSM\EULA", EULAfilePath);
			}

			return Path.Combine(StaticUtilities.LocalUserAppDataPath, result);
		}

		/// <summary>
		/// Cuts the version out of the chosen EULA path, taking the text from nine characters after
		/// the start of "EULA_" up to the next dot. A path with no dot after that point makes
		/// Substring throw.
		/// </summary>
		public static string GetDefaultEulaVersion()
		{
			var eulaFile = GetDefaultEula();
			var split = eulaFile.IndexOf("EULA_") + 9;
			eulaFile = eulaFile.Substring(split, eulaFile.IndexOf(".", split) - split);
			return eulaFile;
		}

		/// <summary>
		/// Reads back the items queued by AddNodeToDeleteQueue, rebuilding each Type and its
		/// Name/Value keys in document order.
		/// </summary>
		public static List<DeleteData> GetDeleteDataItems()
		{
			List<DeleteData> result = null;
			var doc = new XmlDocument();
			var fileTransferFilePath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;

			if (File.Exists(fileTransferFilePath))
			{
				TextReader tr = new StreamReader(fileTransferFilePath);
				doc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
				tr.Close();

				foreach (XmlNode node in doc["ServiceTools"].ChildNodes)
				{
					if (node.Attributes["name"].Value.ToUpper() == "DASHBOARD")
					{
						var deleteDataNode = node["DeleteData"];
						// Returns null, not an empty list, when the file, the DASHBOARD entry,
						// the DeleteData element or any items are absent.
						if (deleteDataNode != null && deleteDataNode.ChildNodes.Count > 0)
						{
							result = new List<DeleteData>();
							foreach (XmlNode dataItem in deleteDataNode.ChildNodes)
							{
								var deleteData = new DeleteData { Type = dataItem["Type"].InnerText, Keyes = new List<KeyValuePair>() };
								foreach (XmlNode keyNode in dataItem["Keyes"].ChildNodes)
								{
									var keyValuePair = new KeyValuePair { Name = keyNode["Name"].InnerText, Value = keyNode["Value"].InnerText };
									deleteData.Keyes.Add(keyValuePair);
								}

								result.Add(deleteData);
							}
						}
						// The loop stops at the first DASHBOARD entry, whether or not it held
						// items.
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Reads an element under DRM/DSMData. A missing DSMData or element surfaces as a
		/// NullReferenceException inside the try and becomes an empty string, as does a missing DRM
		/// file.
		/// </summary>
		public static string GetDsmDataAttributeFromDrm(string technicianId, string attributeName)
		{
			var result = "";
			var doc = GetUserDrm(technicianId);
			if (doc != null)
			{
				var node = doc["DRM"]["DSMData"];

				try
				{
					result = node[attributeName].InnerText;
				}
				catch (NullReferenceException)
				{
					result = "";
				}
			}
			return result;
		}

		public static string GetDsmInstallDirectory()
		{
			// Folder of the assembly containing this code, used as the base for the ManagerPatcher
			// and DocGenerator subfolders below.
			return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		}

		public static string GetManagerPatcherInstallDirectory()
		{
            string installDirectory = GetDsmInstallDirectory();
            string subDirectory = "ServiceToolManagerPatcher";

		    return Path.Combine(installDirectory, subDirectory);
		}

        public static string GetDocGeneratorInstallDirectory()
        {
            string installDirectory = GetDsmInstallDirectory();
            string subDirectory = "DocGenerator";

		    return Path.Combine(installDirectory, subDirectory);
		}
		/// <summary>The technician's user name, as GetDsmUserName reads it (the first technicianID in the users file).</summary>
		public static string GetBeldavikUserName() => GetDsmUserName();

		/// <summary>
		/// Returns the first technicianID attribute in the users file that is not empty, or an
		/// empty string when the file or such a user is missing.
		/// </summary>
		public static string GetDsmUserName()
		{
			var result = "";
			var doc = DsmUsers;
			if (DsmUsers != null)
			{
				foreach (XmlNode node in doc["Users"])
				{
					if (node.Attributes["technicianID"].Value.Length > 0)
					{
						result = node.Attributes["technicianID"].Value;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Reads the text of element nodeName under a ServiceTool entry matching the tool's
		/// description, ignoring case. The first matching entry that has the element wins;
		/// otherwise the result is an empty string.
		/// </summary>
		public static string GetFileTransferAttribute(ServiceTools serviceTool, string nodeName)
		{
			var result = "";
			var doc = new XmlDocument();
			var fileTransferFilePath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;

			if (File.Exists(fileTransferFilePath))
			{
				TextReader tr = new StreamReader(fileTransferFilePath);
				doc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
				tr.Close();

				foreach (XmlNode node in doc["ServiceTools"].ChildNodes)
				{
					if (node.Attributes["name"].Value.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
					{
						var attribute = node[nodeName];
						if (attribute != null)
						{
							result = attribute.InnerText;
							return result;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the technicianID of the first user node as it stands, even when it is empty,
		/// unlike GetDsmUserName; an absent users file gives an empty string.
		/// </summary>
		public static string GetFirstUser()
		{
			var result = "";
			var doc = DsmUsers;
			if (DsmUsers != null)
			{
				result = doc["Users"].ChildNodes[0].Attributes["technicianID"].Value;
			}
			return result;
		}

		public static DateTime? GetLastAuthenticationDate(string technicianId, ServiceTools serviceTool)
		{
			DateTime? result;
			result = null;

			string attibuteValue = GetUserAttribute(technicianId, serviceTool, "LastAuthenticationDate");

			if (attibuteValue != "")
			{
				try
				{
					var readValue = Convert.ToDouble(attibuteValue.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
					result = DateTime.FromOADate(readValue);
				}
				catch (Exception)
				{
					result = null;
				}
			}

			return result;
		}

		/// <summary>
		/// EULA acceptance lives in the users file under the DSM entry, in an element named after
		/// the tool enum's name plus "AcceptedEULAVersion"; SetLatestEula writes the same element.
		/// </summary>
		public static string GetLatestEulaAccepted(string technicianId, ServiceTools serviceTool)
		{
			return GetUserAttribute(technicianId, ServiceTools.DSM, serviceTool + "AcceptedEULAVersion");
		}

		public static int GetMyWorkBacklogDays()
		{
			return ConfigurationData.MyWorkBacklogDays;
		}

		/// <summary>
		/// Returns the sequence numbers stored under the DASHBOARD entry's OutOfSequenceFiles.
		/// Every path through the loop body ends in break, so only the first ServiceTool entry is
		/// examined and the list stays empty unless DASHBOARD comes first. A non-numeric entry
		/// makes Convert.ToInt32 throw.
		/// </summary>
		public static List<int> GetOutOfSequenceFiles()
		{
			var result = new List<int>();
			var doc = new XmlDocument();
			var fileTransferFilePath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;

			if (File.Exists(fileTransferFilePath))
			{
				TextReader tr = new StreamReader(fileTransferFilePath);
				doc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
				tr.Close();

				foreach (XmlNode node in doc["ServiceTools"].ChildNodes)
				{
					if (node.Attributes["name"].Value.ToUpper() != "DASHBOARD")
					{
						break;
					}
					var outOfSeqNode = node["OutOfSequenceFiles"];
					if (outOfSeqNode == null)
					{
						break;
					}
					foreach (XmlNode seqNumberNode in outOfSeqNode.ChildNodes)
					{
						result.Add(Convert.ToInt32(seqNumberNode.InnerText));
					}
					break;
				}
			}
			return result;
		}

		public static string GetPatchDirectory()
		{
			return Path.Combine(StaticUtilities.LocalUserAppDataPath, "patch");
		}

		public static string GetResultDirectory()
		{
			return Path.Combine(ConfigurationData.DsmInstallDirectory, "result");
		}

		public static int GetServiceAssignmentBacklogDays()
		{
			return ConfigurationData.ServiceAssignmentBacklogDays;
		}

		/// <summary>
		/// Builds service providers from DRM ApplicationSettings. With a tool given, only the first
		/// entry matching its description is used and the loop stops there; with null, each entry
		/// that has providers replaces the list built so far, so the last such entry wins. Returns
		/// null when nothing is found. ServiceProviderID is read unconditionally, while the other
		/// fields become null when absent.
		/// </summary>
		public static List<ServiceProvider> GetServiceProvidersForUser(string userName, ServiceTools? serviceTool)
		{
			List<ServiceProvider> result = null;
			var doc = GetUserDrm(userName);
			if (doc != null)
			{
				foreach (XmlNode node in doc["DRM"]["ApplicationSettings"].ChildNodes)
				{
					if (!serviceTool.HasValue || node.Attributes["Name"].Value.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
					{
						var confNode = node["ConfigurationSettings"];
						if (confNode["ServiceProviders"] != null && confNode["ServiceProviders"].ChildNodes.Count > 0)
						{
							result = new List<ServiceProvider>();
							foreach (XmlNode servprovNode in confNode["ServiceProviders"].ChildNodes)
							{
								var serviceProvider = new ServiceProvider
								{
									ServiceProviderId = servprovNode["ServiceProviderID"].InnerText,
									ServiceProviderName = servprovNode["ServiceProviderName"] == null ? null : servprovNode["ServiceProviderName"].InnerText,
									ServiceTerritory = servprovNode["ServiceTerritory"] == null ? null : servprovNode["ServiceTerritory"].InnerText,

									ReportAddress1 = servprovNode["ReportAddress1"] == null ? null : servprovNode["ReportAddress1"].InnerText,
									ReportAddress2 = servprovNode["ReportAddress2"] == null ? null : servprovNode["ReportAddress2"].InnerText,
									ReportAddress3 = servprovNode["ReportAddress3"] == null ? null : servprovNode["ReportAddress3"].InnerText,
									ReportAddress4 = servprovNode["ReportAddress4"] == null ? null : servprovNode["ReportAddress4"].InnerText,
									ReportAddressTitle = servprovNode["ReportAddressTitle"] == null ? null : servprovNode["ReportAddressTitle"].InnerText                                    
								};
								result.Add(serviceProvider);
							}
						}
						if (serviceTool.HasValue)
						{
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Shorthand for the providers of the DSM application entry.
		/// </summary>
		public static List<ServiceProvider> GetServiceProvidersForUser(string userName)
		{
			return GetServiceProvidersForUser(userName, ServiceTools.DSM);
		}

		/// <summary>
		/// Equality and hashing use only ServiceProviderId and ServiceTerritory, so two providers
		/// with the same ID and territory but different names or addresses count as equal, for
		/// example in Distinct or Contains.
		/// </summary>
		public class ServiceProvider : IEquatable<ServiceProvider>
		{
			public string ServiceProviderId {get; set;}
			public string ServiceProviderName {get; set;}
			public string ServiceTerritory {get; set;}
            public string ReportAddress1 { get; set; }
            public string ReportAddress2 { get; set; }
            public string ReportAddress3 { get; set; }
            public string ReportAddress4 { get; set; }
            public string ReportAddressTitle { get; set; }

			public bool Equals(ServiceProvider other)
			{
				if (ReferenceEquals(null, other))
				{
					return false;
				}
				if (ReferenceEquals(this, other))
				{
					return true;
				}
				return string.Equals(ServiceProviderId, other.ServiceProviderId) && string.Equals(ServiceTerritory, other.ServiceTerritory);
			}

			public override bool Equals(object obj)
			{
				if (ReferenceEquals(null, obj))
				{
					return false;
				}
				if (ReferenceEquals(this, obj))
				{
					return true;
				}
				if (obj.GetType() != GetType())
				{
					return false;
				}
				return Equals((ServiceProvider)obj);
			}

			public override int GetHashCode()
			{
				unchecked
				{
					return ((ServiceProviderId != null ? ServiceProviderId.GetHashCode() : 0) * 397) ^ (ServiceTerritory != null ? ServiceTerritory.GetHashCode() : 0);
				}
			}
		}

		/// <summary>
		/// Per-tool folder under local app data, named by the tool's description.
		/// </summary>
		public static string GetServiceToolDirectory(ServiceTools serviceTool)
		{
			return Path.Combine(StaticUtilities.LocalUserAppDataPath, serviceTool.GetDescription());
		}

		/// <summary>
		/// Parses "install paths.ini" in the config folder into a Hashtable of key=value lines. The
		/// value is the text between the first and second '=', so "Tool=x=y" stores "x". A line
		/// without '=' throws on the index, and a repeated key throws from Hashtable.Add. Returns
		/// null when the file is missing or has no lines.
		/// </summary>
		public static Hashtable GetServiceToolInstallPaths()
		{
			Hashtable htInstallPaths = null;
			var path = Path.Combine(GetConfigDirectory(), "install paths.ini");
			if (File.Exists(path))
			{
				htInstallPaths = new Hashtable();
				TextReader tr = new StreamReader(path);
				string strLine;
				while ((strLine = tr.ReadLine()) != null)
				{
					var key = strLine.Split('=')[0];
					var value = strLine.Split('=')[1];

					htInstallPaths.Add(key, value);
				}
				if (htInstallPaths.Count == 0)
				{
					htInstallPaths = null;
				}
			}
			return htInstallPaths;
		}

		/// <summary>
		/// Maps each DRM application entry's Name attribute to a ServiceTools value through
		/// GetValueFromNameOrDescription; without a DRM or ApplicationSettings the list is empty.
		/// </summary>
		public static IList<ServiceTools> GetServiceToolsEnumFromUserDrm(string technicianId)
		{
			var result = new List<ServiceTools>();
			var doc = GetUserDrm(technicianId);
			if (doc != null)
			{
				var applicationNodes = doc["DRM"]["ApplicationSettings"];

				if (applicationNodes != null)
				{
					result.AddRange(applicationNodes.ChildNodes.Cast<XmlNode>().Select(applicationNode => applicationNode.Attributes["Name"].Value.GetValueFromNameOrDescription<ServiceTools>()));
				}
			}
			return result;
		}

		public static string GetServiceToolSetupDirectory()
		{
			return Path.Combine(StaticUtilities.LocalUserAppDataPath, "setup");
		}

		/// <summary>
		/// Tool names as written in the DRM, always preceded by "ManagerPatcher", even when no DRM
		/// exists.
		/// </summary>
		public static List<string> GetServiceToolsFromUserDrm(string technicianId)
		{
			var result = new List<string>{"ManagerPatcher"};
			var doc = GetUserDrm(technicianId);
			if (doc != null)
			{
				foreach (XmlNode applicationNode in doc["DRM"]["ApplicationSettings"].ChildNodes)
				{
					result.Add(applicationNode.Attributes["Name"].Value);
				}
			}
			return result;
		}

		public static string GetSetupDirectory()
		{
			return Path.Combine(ConfigurationData.DsmInstallDirectory, "setup");
		}

		/// <summary>
		/// The stored integer is cast directly, so a value outside 0 to 2 yields an undefined
		/// TouchscreenMode rather than an error.
		/// </summary>
		public static TouchscreenMode GetTouchscreenMode()
		{
			return (TouchscreenMode) ConfigurationData.TouchscreenMode;
		}

		/// <summary>
		/// Returns the UploadQueue node of the first entry matching the tool, from a document
		/// loaded just for this call, so changes to the returned node are not saved anywhere. Null
		/// when the file, entry or queue is missing.
		/// </summary>
		public static XmlNode GetUploadQueueXml(ServiceTools serviceTool)
		{
			XmlNode result = null;
			var doc = new XmlDocument();
			var fileTransferFilePath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;

			if (File.Exists(fileTransferFilePath))
			{
				var tr = new StreamReader(fileTransferFilePath);
				doc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
				tr.Close();

				foreach (XmlNode node in doc["ServiceTools"].ChildNodes)
				{
					if (node.Attributes["name"].Value.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
					{
						result = node["UploadQueue"];
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Looks up a per-tool value in the users file: the user whose technicianID matches
		/// ignoring case, then the ServiceTools child whose Name matches the tool's description,
		/// then element nodeName. The first hit is returned; otherwise the result is an empty
		/// string.
		/// </summary>
		public static string GetUserAttribute(string technicianId, ServiceTools serviceTool, string nodeName)
		{
			var result = "";
			var doc = DsmUsers;
			if (DsmUsers != null)
			{
				var root = doc["Users"];
				// Callers build names such as tool + "AcceptedEULAVersion", so EncodeName escapes
				// any characters not allowed in XML element names, matching how
				// UpdateUserDrmAttribute creates the element.
				nodeName = XmlConvert.EncodeName(nodeName);
				// ReSharper disable PossibleNullReferenceException
				foreach (XmlNode user in root)
				{
					if (user.Attributes["technicianID"].Value.ToLower() == technicianId.ToLower())
					{
						foreach (XmlNode toolNode in user["ServiceTools"].ChildNodes)
						{
							if (toolNode["Name"].InnerText.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
							{
								var attribute = toolNode[nodeName];
								if (attribute != null)
								{
									result = attribute.InnerText;
									return result;
								}
							}
						}
					}
				}
				// ReSharper restore PossibleNullReferenceException
			}
			return result;
		}

		/// <summary>
		/// Reads an element under DRM/UserDetails. A missing element returns the text "field not
		/// found" rather than an empty string, while an empty UserDetails or a missing DRM file
		/// gives an empty string; IsDirectUser treats both as not direct.
		/// </summary>
		public static string GetUserAttributeFromDrm(string technicianId, string attributeName)
		{
			var result = "";
			var doc = GetUserDrm(technicianId);
			if (doc != null)
			{
				var node = doc["DRM"]["UserDetails"];
				if (node.ChildNodes.Count > 0)
				{
					try
					{
						result = node[attributeName].InnerText;
					}
					catch (NullReferenceException)
					{
						result = "field not found";
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Like GetUserAttribute, but it returns the XmlNode itself from the cached users document,
		/// so edits to it change the cache until the next write clears it. nodeName is used without
		/// EncodeName, and the loops do not stop at a match, so the last matching tool entry
		/// decides the result, which may be null.
		/// </summary>
		public static XmlNode GetUserAttributeNode(string technicianId, ServiceTools serviceTool, string nodeName)
		{
			XmlNode result = null;
			var doc = DsmUsers;
			if (DsmUsers != null)
			{
				foreach (XmlNode user in doc["Users"])
				{
					if (user.Attributes["technicianID"].Value.ToLower() == technicianId.ToLower())
					{
						foreach (XmlNode toolNode in user["ServiceTools"].ChildNodes)
						{
							// ReSharper disable PossibleNullReferenceException // belt and suspenders
							if (toolNode["Name"].InnerText.Equals(serviceTool.GetDescription(), 
								StringComparison.InvariantCultureIgnoreCase))
							{
								result = toolNode[nodeName];
							}
							// ReSharper restore PossibleNullReferenceException
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Both overloads defer to UserInformationHelper; the parameterless one uses the user name
		/// from ConfigurationData.
		/// </summary>
		public static UserInformation GetUserInformation(string technicianId)
		{
			return UserInformationHelper.GetUserInformationFromXml(technicianId);
		}

		public static UserInformation GetUserInformation()
		{
			return UserInformationHelper.GetUserInformationFromXml(ConfigurationData.UserName);
		}

		/// <summary>
		/// Finds a view, a child of the tool's DRM application entry whose Name attribute matches
		/// viewName ignoring case, and returns the text of its attributeName element. The first hit
		/// wins; otherwise the result is an empty string.
		/// </summary>
		public static string GetViewAttributeFromDrm(string technicianId, ServiceTools serviceTool, string viewName, string attributeName)
		{
			var doc = GetUserDrm(technicianId);
			if (doc != null)
			{
				var node = doc["DRM"];
				if (node != null)
				{
					var applicationSettingsNode = node["ApplicationSettings"];
					if (applicationSettingsNode != null)
					{
						foreach (XmlNode toolSettings in applicationSettingsNode.ChildNodes)
						{
							if (toolSettings.Attributes != null && toolSettings.Attributes["Name"].Value.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
							{
								foreach (XmlNode view in toolSettings.ChildNodes)
								{
									if (view.Attributes != null
										&& view.Attributes["Name"] != null
										&& view.Attributes["Name"].Value.Equals(viewName, StringComparison.InvariantCultureIgnoreCase)
										&& view[attributeName] != null)
									{
										return view[attributeName].InnerText;
									}
								}
							}
						}
					}
				}
			}

			return string.Empty;
		}

		public static bool IsDirectUser()
		{
			return IsDirectUser(ConfigurationData.UserName);
		}

		/// <summary>
		/// A DRM IsDirectTechnician value of "true" in any case, or "1", counts as direct; anything
		/// else, including a missing element, does not.
		/// </summary>
		public static bool IsDirectUser(string technicianId)
		{
			var result = GetUserAttributeFromDrm(technicianId, "IsDirectTechnician");
			return result.ToUpper() == "TRUE" || result == "1";
		}

		/// <summary>
		/// True when any user in the users file has an entry for the tool that contains a
		/// LastAuthenticationDate element.
		/// </summary>
		public static bool IsServiceToolConfigured(ServiceTools serviceTool)
		{
			var result = false;
			var doc = DsmUsers;
			if (DsmUsers != null)
			{
				foreach (XmlNode user in doc["Users"])
				{
					// Checked at the top of the outer loop so the search ends after the first user
					// with a match; the inner break only leaves that user's tool list.
					if (result)
					{
						break;
					}
					foreach (XmlNode toolNode in user["ServiceTools"].ChildNodes)
					{
						if (toolNode["Name"].InnerText.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase) 
							&& toolNode["LastAuthenticationDate"] != null)
						{
							result = true;
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Resolves the token store and factory from the service locator on every call, so both
		/// must be registered before this runs. The token string is turned into a token by the
		/// factory and is valid only when the store returns one of AcceptableValidationResults.
		/// </summary>
		public static bool IsTokenValid(ServiceTools serviceTool, string token)
		{
			var tokenStore = ServiceLocator.Current.GetInstance<IValidationTokenStore>();
			var tokenFactory = ServiceLocator.Current.GetInstance<IValidationTokenFactory>();
			return AcceptableValidationResults.Contains(
				tokenStore.Validate(tokenFactory.CreateToken(token)));
		}
		
		/// <summary>
		/// Stores the accepted version in the users file under the DSM entry via
		/// UpdateUserDrmAttribute. Because the element name contains "EULA", that call also
		/// overwrites every other EULA element of the DSM entry with the same version.
		/// </summary>
		public static void SetLatestEula(string technicianId, ServiceTools serviceTool, string version)
		{
			UpdateUserDrmAttribute(technicianId, ServiceTools.DSM, serviceTool + "AcceptedEULAVersion", version);
		}

		/// <summary>
		/// Sets PastDueUsesLeft under the user's DSM tool entry, creating the element, or the whole
		/// DSM entry when the user has none. The users document is saved through the stage file
		/// even when no user matched, in which case it is written back unchanged.
		/// </summary>
		public static void SetPastDueUses(string technicianId, int usesLeft)
		{
			var doc = DsmUsers;
			if (DsmUsers != null)
			{
					foreach (XmlNode user in doc["Users"])
					{
						if (user.Attributes["technicianID"].Value.ToLower() == technicianId.ToLower())
						{
							bool addedPastDueUsesLeftNode = false;
							foreach (XmlNode toolNode in user["ServiceTools"].ChildNodes)
							{
								if (toolNode["Name"].InnerText.Equals(ServiceTools.DSM.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
								{
									if (toolNode["PastDueUsesLeft"] != null)
                                    {
                                        toolNode["PastDueUsesLeft"].InnerText = usesLeft.ToString();
                                    }
									else
									{
										var pastDueUsesLeftNode = doc.CreateElement("PastDueUsesLeft");
										pastDueUsesLeftNode.InnerText = usesLeft.ToString();
										toolNode.AppendChild(pastDueUsesLeftNode);
									}
									addedPastDueUsesLeftNode = true;
								}
							}
							if (!addedPastDueUsesLeftNode)
							{
								var toolNode = doc.CreateElement("ServiceTool");
								var nameNode = doc.CreateElement("Name");
								var pastDueUsesLeftNode = doc.CreateElement("PastDueUsesLeft");
								nameNode.InnerText = ServiceTools.DSM.GetDescription();
								pastDueUsesLeftNode.InnerText = usesLeft.ToString();
								toolNode.AppendChild(nameNode);
								toolNode.AppendChild(pastDueUsesLeftNode);
								user["ServiceTools"].AppendChild(toolNode);
								break;
							}
						}
					}
				var encryptedString = Encryption.Encrypt(doc.InnerXml);
				var targetFilePath = StaticUtilities.GetLocalUserAppDataDsmUsersFilePath;
				var stagePath = StaticUtilities.GetLocalUserAppDataStageDsmUsersFilePath;
				WriteToFile(stagePath, encryptedString);

				UpdateConfigFileFromStage(stagePath, targetFilePath, x => IsDsmUsersFileCorrect(x));
			}
		}

		/// <summary>
		/// Updates SoftwareVersionNumber of the tool's DRM entry only when that element already
		/// exists, then writes the DRM straight to the upper-cased technician ID file with no stage
		/// file. The write also clears the DRM cache, so the next read reloads the file.
		/// </summary>
		public static void UpdateDrmServiceToolVersion(string technicianId, ServiceTools serviceTool, string attributeValue)
		{
			var doc = GetUserDrm(technicianId);
			if (doc != null)
			{
				var appsettingsNode = doc["DRM"]["ApplicationSettings"];
				if (appsettingsNode != null)
				{
					foreach (XmlNode node in appsettingsNode.ChildNodes)
					{
						if (node.Attributes["Name"].Value.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
						{
							var confNode = node["ConfigurationSettings"];
							if (confNode != null && confNode["SoftwareVersionNumber"] != null)
							{
								confNode["SoftwareVersionNumber"].InnerText = attributeValue;
							}
						}
					}
				}
				var encryptedString = Encryption.Encrypt(doc.InnerXml);
				WriteToFile(Path.Combine(StaticUtilities.LocalUserAppDataConfigPath, technicianId.ToUpper() + ".xml"), encryptedString);
			}
		}

		/// <summary>
		/// Sets element nodeName under the tool's entry in the file-transfer config, creating the
		/// element if needed. A missing config or tool entry is added first and the method calls
		/// itself again. The inner call does the save and the outer call keeps xmlSave false, so
		/// the file is written once per change.
		/// </summary>
		public static void UpdateFileTransferAttribute(ServiceTools serviceTool, string nodeName, string nodeValue)
		{
			var fileTransferFilePath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;
			var xmlSave = true;
			var doc = new XmlDocument();
			if (File.Exists(fileTransferFilePath))
			{
				TextReader tr = new StreamReader(fileTransferFilePath);
				doc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
				tr.Close();

				var added = false;
				foreach (XmlNode node in doc["ServiceTools"].ChildNodes)
				{
					// Every entry matching the tool is updated, not only the first.
					if (node.Attributes["name"].Value.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
					{
						added = true;
						var elementexist = true;
						var attribute = node[nodeName];
						if (attribute == null)
						{
							elementexist = false;
							attribute = doc.CreateElement(nodeName);
						}
						attribute.InnerText = nodeValue;
						if (!elementexist)
						{
							node.AppendChild(attribute);
						}
					}
				}
				if (!added)
				{
					//we add a new config file because that service tool is not in the file, we will update the attribute in the next call back
					//we do not want to write to a file twice that is why the xmlsave flag is there
					AddServiceToolToFileTransferConfig(serviceTool);
					UpdateFileTransferAttribute(serviceTool, nodeName, nodeValue);
					xmlSave = false;
				}
			}
			else
			{
				CreateFileTransferConfig();
				UpdateFileTransferAttribute(serviceTool, nodeName, nodeValue);
				xmlSave = false;
			}
			if (xmlSave)
			{
				var stagePath = StaticUtilities.GetLocalUserAppDataStageFileTransferFilePath;
				var encryptedString = Encryption.Encrypt(doc.InnerXml);
				WriteToFile(stagePath, encryptedString);

				UpdateConfigFileFromStage(stagePath, fileTransferFilePath, x => IsFileTransferFileCorrect(x));
			}
		}

		/// <summary>
		/// Replaces the DASHBOARD entry's OutOfSequenceFiles list with lstSequenceNumbers, writing
		/// one SequenceNumber element per number in list order; an empty list leaves an empty
		/// element. Without a config file one is created and the call repeated.
		/// </summary>
		public static void UpdateOutOfSequenceFiles(List<int> lstSequenceNumbers)
		{
			var fileTransferFilePath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;
			var xmlSave = true;
			var doc = new XmlDocument();
			if (File.Exists(fileTransferFilePath))
			{
				TextReader tr = new StreamReader(fileTransferFilePath);
				doc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
				tr.Close();

				// When no DASHBOARD entry exists, the document is saved back unchanged.
				foreach (XmlNode node in doc["ServiceTools"].ChildNodes)
				{
					if (node.Attributes["name"].Value.ToUpper() == "DASHBOARD")
					{
						var attr = node.Attributes["name"];
						var deleteDataNode = node["DeleteData"];
						// RemoveAll also drops the attributes, so the name attribute is saved
						// beforehand and re-attached, and DeleteData is kept likewise. All other
						// children of the DASHBOARD node are discarded and replaced by the new
						// sequence list.
						node.RemoveAll();
						node.Attributes.Append(attr);
						if (deleteDataNode != null)
						{
							node.AppendChild(deleteDataNode);
						}
						var attribute = doc.CreateElement("OutOfSequenceFiles");
						foreach (var seqNum in lstSequenceNumbers)
						{
							var sequenceNumberNode = doc.CreateNode(XmlNodeType.Element, "SequenceNumber", "");
							var sequenceNumberText = doc.CreateTextNode(seqNum.ToString());
							sequenceNumberNode.AppendChild(sequenceNumberText);
							attribute.AppendChild(sequenceNumberNode);
						}
						node.AppendChild(attribute);
						break;
					}
				}
			}
			else
			{
				CreateFileTransferConfig();
				UpdateOutOfSequenceFiles(lstSequenceNumbers);
				xmlSave = false;
			}
			if (xmlSave)
			{
				var stagePath = StaticUtilities.GetLocalUserAppDataStageFileTransferFilePath;
				var encryptedString = Encryption.Encrypt(doc.InnerXml);
				WriteToFile(stagePath, encryptedString);

				UpdateConfigFileFromStage(stagePath, fileTransferFilePath, x => IsFileTransferFileCorrect(x));
			}
		}

		/// <summary>
		/// The image bytes are stored as Base64 text in DRM UserDetails/SignatureFile.
		/// </summary>
		public static void UpdateTechnicianSignature(string technicianId, byte[] imageBytes)
		{
			UpdateUserAttributeFromDrm(technicianId, "SignatureFile", Convert.ToBase64String(imageBytes));
		}

		public static void UpdateUILanguage(string technicianId, string uiLanguage)
		{
			UpdateUserAttributeFromDrm(technicianId, "UILanguage", uiLanguage);
		}

		/// <summary>
		/// Sets element nodeName under the matching user's entry for the tool in the users file,
		/// creating it when absent, then saves through the stage file checked by
		/// IsDsmUsersFileCorrect. The document is saved even if no user or tool entry matched.
		/// </summary>
		public static void UpdateUserDrmAttribute(string technicianId, ServiceTools serviceTool, string nodeName, string nodeValue)
		{
			var doc = DsmUsers;
			if (DsmUsers != null)
			{
				var root = doc["Users"];
				nodeName = XmlConvert.EncodeName(nodeName);
				// ReSharper disable PossibleNullReferenceException
				foreach (XmlNode user in root)
				{
					if (user.Attributes["technicianID"].Value.ToLower() == technicianId.ToLower())
					{
						foreach (XmlNode toolNode in user["ServiceTools"].ChildNodes)
						{
							if (toolNode["Name"].InnerText.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
							{
                                // For EULA settings, every child of the tool entry whose name
                                // contains "EULA" receives the new value before the named element
                                // is set; for example, writing XAcceptedEULAVersion also
                                // overwrites an existing YAcceptedEULAVersion.
                                if (nodeName.Contains("EULA"))
                                {
                                    foreach (XmlNode eulaNode in toolNode.ChildNodes)
                                    {
                                        if (eulaNode.Name.Contains("EULA"))
                                        {
                                            eulaNode.InnerText = nodeValue;
                                        }
                                    }
                                }

								var elementExists = true;
								var attribute = toolNode[nodeName];
								if (attribute == null)
								{
									attribute = doc.CreateElement(nodeName);
									elementExists = false;
								}
								attribute.InnerText = nodeValue;
								if (!elementExists)
								{
									toolNode.AppendChild(attribute);
								}
							}
						}
					}
				}
				// ReSharper restore PossibleNullReferenceException
				var encryptedString = Encryption.Encrypt(doc.InnerXml);
				var targetFilePath = StaticUtilities.GetLocalUserAppDataDsmUsersFilePath;
				var stagePath = StaticUtilities.GetLocalUserAppDataStageDsmUsersFilePath;
				WriteToFile(stagePath, encryptedString);

				UpdateConfigFileFromStage(stagePath, targetFilePath, x => IsDsmUsersFileCorrect(x));
			}
		}

		/// <summary>
		/// Writes data to fileName, creating its folder first. An IOException, such as from a file
		/// held open elsewhere, is retried every 50 ms while waitTime goes 50, 100, up to 950. That
		/// gives 19 attempts and about 950 ms of waiting before the final IOException. Other
		/// exceptions are not caught and propagate after the finally block.
		/// </summary>
		public static void WriteToFile(string fileName, string data)
		{
			string dirName = Path.GetDirectoryName(fileName);
			try
			{
				if (!string.IsNullOrEmpty(dirName) && !Directory.Exists(dirName))
				{
					Directory.CreateDirectory(dirName);
				}
			}
			catch (Exception e)
			{
				throw new IOException("Directory '" + dirName + "' does not exist and could not be created", e);
			}

			bool finished = false;
			TextWriter tw = null;
			var waitTime = 50;
			while (!finished && waitTime < 1000)
			{
				try
				{
					tw = new StreamWriter(fileName);
					tw.Write(data);
					finished = true;
				}
				catch (IOException)
				{
					Thread.Sleep(50);
					waitTime += 50;
				}
				finally
				{
					if (tw != null)
					{
						tw.Close();
					}
						// Both caches are cleared after every attempt, successful or not and
						// whichever file was written, so the next DsmUsers or GetUserDrm access
						// rereads from disk; documents already held by callers are not affected.
						UserDrm = null; //this resets the cached documents so they are reloaded
						DsmUsers = null;
				}
			}
			if (!finished && waitTime >= 1000)
			{
				throw new IOException("Unable to write to file:" + fileName);
			}
		}

		/// <summary>
		/// Returns the children of DRM/xmlType as a name-to-text dictionary, or null when there is
		/// no DRM file.
		/// </summary>
		internal static Dictionary<string, string> GetUserDetailsFromDrm(string technicianId, string xmlType = "UserDetails")
		{
			Dictionary<string, string> result = null;
			var doc = GetUserDrm(technicianId);

			if (doc != null)
			{
				result = GetUserDetailsFromDrmNode(doc["DRM"], xmlType);
			}

			return result;
		}

		/// <summary>
		/// Null when the node or section is missing or empty; Dictionary.Add throws if two children
		/// share a name.
		/// </summary>
		internal static Dictionary<string, string> GetUserDetailsFromDrmNode(XmlNode drmNode, string xmlType = "UserDetails")
		{
			Dictionary<string, string> result = null;

            if (drmNode != null)
            {
                var node = drmNode[xmlType];
                if (node != null && node.ChildNodes.Count > 0)
                {
                    result = new Dictionary<string, string>(node.ChildNodes.Count);
                    foreach (XmlNode xmlAttribute in node.ChildNodes)
                    {
                        result.Add(xmlAttribute.Name, xmlAttribute.InnerText);
                    }
                }
            }
            
			return result;
		}

		#region Privates

		/// <summary>
		/// Application name from ConfigurationData with ".exe" appended.
		/// </summary>
		private static string GetExecutableName()
		{
			return string.Format("{0}.exe", ConfigurationData.ApplicationName);
		}

		/// <summary>
		/// Cached DRM document of the technician held in _userDrmTechnicianId; GetUserDrm keeps the
		/// two in step, and WriteToFile sets this to null.
		/// </summary>
		private static XmlDocument UserDrm { get; set; }

		private static string _userDrmTechnicianId;

		private static XmlDocument GetUserDrm(string technicianId)
		{
			// The cached DRM is kept per technician: a call with a different technicianId
			// reloads the document, and WriteToFile also clears the cache.
			var result = UserDrm;
			if (result == null || !string.Equals(_userDrmTechnicianId, technicianId, StringComparison.OrdinalIgnoreCase))
			{
				result = LoadDrm(technicianId);
				UserDrm = result;
				_userDrmTechnicianId = technicianId;
			}

			return result;
		}

		/// <summary>
		/// Read from the users file under the DSM entry of the first technician with a non-empty
		/// ID, as found by GetDsmUserName; empty when absent.
		/// </summary>
		public static string LastTimeConnectedToServer
		{
			get
			{
				return GetUserAttribute(GetDsmUserName(), ServiceTools.DSM, "LastTimeConnectedToServer");
			}
		}

		/// <summary>
		/// Checks a DRM file by decrypting and parsing it, then building UserInformation from its
		/// UserDetails and FileDistributionPermissions sections. Returns true only when that
		/// succeeds and the result is not flagged as corrupted; a missing file or any exception
		/// gives false.
		/// </summary>
		public static bool IsDrmFileCorrect(string technicianId, string path)
		{
			try
			{
				XmlDocument doc = LoadDrmFile(path);

				if (doc == null)
				{
					return false;
				}

				var drmNode = doc["DRM"];

				var userDetailsAttributes = GetUserDetailsFromDrmNode(drmNode, "UserDetails");
				var fileDistributionAttributes = GetUserDetailsFromDrmNode(drmNode, "FileDistributionPermissions");

				UserInformation userInformation = UserInformationHelper.LoadUserInfoFromAttributes(technicianId, userDetailsAttributes, fileDistributionAttributes);

				if (userInformation != null && !userInformation.IsUserFileCorrupted)
				{
					return true;
				}
			}
			catch (Exception)
			{
				//swallow any exceptions and just return false (we don't want it to break something if it's corrupted)
			}

			return false;
		}

		/// <summary>
		/// Null when the file does not exist, otherwise the decrypted XML; exceptions from reading,
		/// decrypting or parsing are not caught here.
		/// </summary>
		private static XmlDocument LoadDrmFile(string filePath)
		{
			XmlDocument doc = null;
			if (File.Exists(filePath))
			{
				doc = new XmlDocument();
				using (TextReader tr = new StreamReader(filePath))
				{
					doc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
					tr.Close();
				}
			}
			return doc;
		}

		/// <summary>
		/// The DRM file is named by the upper-cased technician ID, so "abc1" loads ABC1.xml from
		/// the local config folder; UpdateDrmServiceToolVersion and UpdateUserAttributeFromDrm
		/// write to the same name.
		/// </summary>
		private static XmlDocument LoadDrm(string technicianId)
		{
			return LoadDrmFile(Path.Combine(StaticUtilities.LocalUserAppDataConfigPath, technicianId.ToUpper() + ".xml"));
		}

		/// <summary>
		/// Validates a staged users file: it must exist, decrypt, parse and have a Users root
		/// element. Only the root is checked, not its contents.
		/// </summary>
		public static bool IsDsmUsersFileCorrect(string path)
		{
			if (File.Exists(path))
			{
				try
				{
					var doc = new XmlDocument();
					using (TextReader tr = new StreamReader(path))
					{
						doc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
					}
					if (doc["Users"] != null)
					{
						return true;
					}				
				}
				catch (Exception)
				{
					return false;
				}
			}
			return false;
		}
		/// <summary>
		/// Same check for the file-transfer config, requiring a ServiceTools root element.
		/// </summary>
		public static bool IsFileTransferFileCorrect(string path)
		{
			if (File.Exists(path))
			{
				try
				{
					var doc = new XmlDocument();
					using (TextReader tr = new StreamReader(path))
					{
						doc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
					}
					if (doc["ServiceTools"] != null)
					{
						return true;
					}
				}
				catch (Exception)
				{
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Sets an element under DRM/UserDetails, finding it by exact name first and then by a
		/// case-insensitive scan. For example, "uilanguage" updates an existing UILanguage element,
		/// and a new element is created only if neither search finds one. The DRM is then written
		/// straight to the technician's file, which clears the caches.
		/// </summary>
		private static void UpdateUserAttributeFromDrm(string technicianId, string attributeName, string attributeValue)
		{
			var doc = GetUserDrm(technicianId);
			if (doc != null)
			{
				var node = doc["DRM"]["UserDetails"];
				if (node != null)
				{
					var attribute = node[attributeName];
					if (attribute == null)
					{
					    foreach (XmlElement element in node.ChildNodes)
					    {
					        if (string.Compare(element.Name, attributeName, true) == 0)
					        {
					            attribute = element;
					            break;
					        }
					    }
					}

					if (attribute == null)
					{
						attribute = doc.CreateElement(attributeName);
						node.AppendChild(attribute);
					}
					attribute.InnerText = attributeValue;
				}
				var encryptedString = Encryption.Encrypt(doc.InnerXml);
				WriteToFile(Path.Combine(StaticUtilities.LocalUserAppDataConfigPath, technicianId.ToUpper() + ".xml"), encryptedString);
			}
		}

		/// <summary>
		/// Lazily loads and decrypts DSMUsers.xml from the local config folder. When the file is
		/// missing the getter returns null and tries again on the next access; once loaded, the
		/// same document object is returned until the setter or WriteToFile resets it.
		/// </summary>
		private static XmlDocument DsmUsers
		{
			get
			{
				if (_dsmUsers == null)
				{
					var xmlFileName = Path.Combine(StaticUtilities.LocalUserAppDataConfigPath, "DSMUsers.xml");
					if (File.Exists(xmlFileName))
					{
						TextReader tr = new StreamReader(xmlFileName);
						var dsmUserDoc = new XmlDocument();
						dsmUserDoc.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
						tr.Close();
                                                
						_dsmUsers = dsmUserDoc;
					}
				}
				return _dsmUsers;
			}
			set { _dsmUsers = value; }
		}
		#endregion



		#endregion

		#region nested types

		/// <summary>
		/// Members start at 1, so default(DSMQueueTasks), which is 0, matches no named value.
		/// </summary>
		public enum DSMQueueTasks
		{
			GetConnectionStatus = 1,
			StartDSMPollingService = 2,
			DownloadFile = 3,
			ShowGUI = 4,
		}

		/// <summary>
		/// Values match the integers stored in ConfigurationData.TouchscreenMode, which
		/// GetTouchscreenMode casts directly.
		/// </summary>
		public enum TouchscreenMode
		{
			/// <summary>
			/// Touchscreen is automatically detected if there is a touchscreen available then it will be in touchscreen mode
			/// </summary>
			Auto = 0,
			/// <summary>
			/// Touchscreen mode will be on
			/// </summary>
			On = 1,
			/// <summary>
			/// Touchscreen mode will be off (Service Assistant mode)
			/// </summary>
			Off = 2
		}

		public struct MSMQFileData
		{
			public string serviceTool;
			public string localDirectory;
			public string serverPath;
		}

        #endregion

        /// <summary>
        /// Loads a plain, unencrypted XML file. Any failure is rethrown as a general Exception
        /// whose message includes the original message and stack trace, with the original kept as
        /// the inner exception.
        /// </summary>
        public static XmlDocument LoadXmlDocument(string xmlFullPath)
        {
            var myXmlDocument = new XmlDocument();
            try
            {
                myXmlDocument.Load(xmlFullPath);
            }
            catch (Exception e)
            {
                throw new Exception("Cannot load xml file:" + e.Message + ". " + e.StackTrace, e);
            }
            return myXmlDocument;
        }

        /// <summary>
        /// Saves the document unencrypted to xmlFullPath and wraps any failure in a general
        /// Exception, keeping the original as the inner exception.
        /// </summary>
        public static void SaveXmlDocument(XmlDocument myXmlDocument, string xmlFullPath)
        {
            try
            {
                myXmlDocument.Save(xmlFullPath);
            }
            catch (Exception e)
            {
                throw new Exception("Cannot Load Xml File:" + e.Message, e);
            }
        }

    }
}
