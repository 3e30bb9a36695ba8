/*
 * Keeps a reporter's settings and readout reports in one in-memory DataSet, which can be loaded
 * from and saved to an XML file, either plain or through XMLEncryptor. The set gets its tables
 * from CreateDatabase (a one-row settings table and an empty reports table) or from
 * checkAndLoadData; the constructors alone leave it with no tables. Readouts enter through
 * AddOBFCMReportData, which gives each one an Id. They are read back by Id as OBFCMData, with
 * header values taken from the settings row, flagged by MarkDataAsSent, and pruned by age. Methods
 * with a try block log any exception and return false, 0, null or a partly built value instead of
 * throwing.
 */
using System;
using System.Data;
using Utils;

namespace OBFCMReporter
{
	class DBHandler
	{
		public enum eReportValues { Id, Reported, Timestamp, GetReadiness, MILOn, DTCCount, DTCs, TemporaryDTCCount, TemporaryDTCs, VIN, TotalDistanceTravelled, TotalFuelConsumed, TotalFuelConsumedInChargeDepletingOperation, TotalFuelConsumedInDriverSelectableChargeIncreasingOperation, TotalDistanceTravelledInChargeDepletingOperationWithEngineOff, TotalDistanceTravelledInChargeDepletingOperationWithEngineOn, TotalDistanceTravelledInDriverSelectableChargeIncreasingOperation, TotalGridEnergyIntoBattery };
		/// <summary>
		/// The member names are used as Settings column keys by GetSettingStringValue, so renaming
		/// a member changes which column the enum overloads of setSetting and GetSetting address.
		/// </summary>
		public enum eSettingsValues { Version, Date, DeviceAddress, ConnectionType, ReportServer, typ, kid, jku, e, n, p, q, d, dp, dq, qi, kty, use, alg, CommunicationEncryption };

		/// <summary>
		/// Holds both tables. It is replaced wholesale by CreateDatabase and checkAndLoadData, so
		/// references to Settings or Reports taken earlier then point at the old tables.
		/// </summary>
		private DataSet m_StoredData;

		private string GetReportStringValue(eReportValues erv)
		{
			return Enum.GetName(typeof(eReportValues), erv);
		}

		private string GetSettingStringValue(eSettingsValues esv)
		{
			return Enum.GetName(typeof(eSettingsValues), esv);
		}

		/// <summary>
		/// DataSet.Tables looks tables up by name and returns null when there is no such table, as
		/// it is right after the constructors.
		/// </summary>
		public DataTable Settings { get {
				return m_StoredData.Tables[StringTable.Get(0)];
			} }
		public DataTable Reports { get {
				return m_StoredData.Tables[StringTable.Get(20)];
			} }
		/// <summary>
		/// This getter and the two below read row 0 and do not catch, so they throw if the settings
		/// table or its row is absent.
		/// </summary>
		public string DeviceAddress { get {
				return Settings.Rows[0][StringTable.Get(38)].ToString();
			} }
		public bool EncryptedCommunication { get {
				return bool.Parse(Settings.Rows[0][StringTable.Get(68)].ToString());
			} }
		public string ConnectionType { get {
				return Settings.Rows[0][StringTable.Get(118)].ToString();
			} }

		/// <summary>
		/// Leaves the DataSet empty; CreateDatabase or checkAndLoadData must run before any table
		/// accessor.
		/// </summary>
		public DBHandler()
		{
			ProtectionRuntime.Initialize();
			m_StoredData = new DataSet();
		}

		/// <summary>
		/// If the file is missing or cannot be read, the set may have no tables, or be null after a
		/// failed read. Only checkAndLoadData's return value shows which, and this constructor
		/// discards it.
		/// </summary>
		public DBHandler(string DataBaseFilePath)
		{
			ProtectionRuntime.Initialize();
			m_StoredData = new DataSet();
			checkAndLoadData(DataBaseFilePath);
		}

		/// <summary>
		/// Builds the only settings row. Every column except the version, date and last one is
		/// seeded with its own column key as a placeholder, until setSetting overwrites it.
		/// </summary>
		private DataTable createSettingsDatatable(string version)
		{
			DataTable settings = new DataTable();
			try
			{
				settings.TableName = StringTable.Get(0);
				settings.Clear();
				settings.Columns.Add(StringTable.Get(150));
				// Typed long, so the Ticks string assigned below is converted by the DataTable on
				// assignment.
				settings.Columns.Add(StringTable.Get(168), typeof(long));
				settings.Columns.Add(StringTable.Get(38));
				settings.Columns.Add(StringTable.Get(118));
				settings.Columns.Add(StringTable.Get(180));
				settings.Columns.Add(StringTable.Get(208));
				settings.Columns.Add(StringTable.Get(218));
				settings.Columns.Add(StringTable.Get(228));
				settings.Columns.Add(StringTable.Get(238));
				settings.Columns.Add(StringTable.Get(244));
				settings.Columns.Add(StringTable.Get(250));
				settings.Columns.Add(StringTable.Get(256));
				settings.Columns.Add(StringTable.Get(262));
				settings.Columns.Add(StringTable.Get(268));
				settings.Columns.Add(StringTable.Get(276));
				settings.Columns.Add(StringTable.Get(284));
				settings.Columns.Add(StringTable.Get(292));
				settings.Columns.Add(StringTable.Get(302));
				settings.Columns.Add(StringTable.Get(312));
				// This column is untyped (string), so the false below is stored as "False", which
				// bool.Parse in EncryptedCommunication reads back.
				settings.Columns.Add(StringTable.Get(68));

				DataRow row = settings.NewRow();
				row[StringTable.Get(150)] = version;
				row[StringTable.Get(168)] = DateTime.Now.Ticks.ToString();
				row[StringTable.Get(38)] = StringTable.Get(38);
				row[StringTable.Get(118)] = StringTable.Get(118);
				row[StringTable.Get(180)] = StringTable.Get(180);
				row[StringTable.Get(208)] = StringTable.Get(208);
				row[StringTable.Get(218)] = StringTable.Get(218);
				row[StringTable.Get(228)] = StringTable.Get(228);
				row[StringTable.Get(238)] = StringTable.Get(238);
				row[StringTable.Get(244)] = StringTable.Get(244);
				row[StringTable.Get(250)] = StringTable.Get(250);
				row[StringTable.Get(256)] = StringTable.Get(256);
				row[StringTable.Get(262)] = StringTable.Get(262);
				row[StringTable.Get(268)] = StringTable.Get(268);
				row[StringTable.Get(276)] = StringTable.Get(276);
				row[StringTable.Get(284)] = StringTable.Get(284);
				row[StringTable.Get(292)] = StringTable.Get(292);
				row[StringTable.Get(302)] = StringTable.Get(302);
				row[StringTable.Get(312)] = StringTable.Get(312);
				row[StringTable.Get(68)] = false;
				settings.Rows.Add(row);
			}
			catch (Exception ex)
			{
				// On failure, the table is still returned, possibly without some columns or
				// without its row.
				Log.Instance.Error(ex.Message, StringTable.Get(322));
			}

			return settings;
		}

		/// <summary>
		/// The Id column is ulong so AddOBFCMReportData and the lookups can unbox it directly. Both
		/// DTC columns hold List&lt;string&gt; objects as they are, and the totals are kept as
		/// strings.
		/// </summary>
		private DataTable createReportsDatatable()
		{
			DataTable reports = new DataTable();

			try
			{
				reports.TableName = StringTable.Get(20);
				reports.Columns.Add(StringTable.Get(370), typeof(ulong));
				reports.Columns.Add(StringTable.Get(378), typeof(bool));
				reports.Columns.Add(StringTable.Get(398), typeof(DateTime));
				reports.Columns.Add(StringTable.Get(420));
				reports.Columns.Add(StringTable.Get(460));
				reports.Columns.Add(StringTable.Get(492));
				reports.Columns.Add(StringTable.Get(506), typeof(int));
				reports.Columns.Add(StringTable.Get(526), typeof(System.Collections.Generic.List<string>));
				reports.Columns.Add(StringTable.Get(538), typeof(int));
				reports.Columns.Add(StringTable.Get(576), typeof(System.Collections.Generic.List<string>));
				reports.Columns.Add(StringTable.Get(606));
				reports.Columns.Add(StringTable.Get(616));
				reports.Columns.Add(StringTable.Get(664));
				reports.Columns.Add(StringTable.Get(702));
				reports.Columns.Add(StringTable.Get(792));
				reports.Columns.Add(StringTable.Get(916));
				reports.Columns.Add(StringTable.Get(1042));
				reports.Columns.Add(StringTable.Get(1166));
				reports.Columns.Add(StringTable.Get(1300));
			}
			catch (Exception ex)
			{
				Log.Instance.Error(ex.Message, StringTable.Get(322));
			}

			return reports;
		}

		public void CreateDatabase()
		{
			try
			{
				// A fresh DataSet discards any loaded reports and settings.
				m_StoredData = new DataSet();
				m_StoredData.Tables.Add(createSettingsDatatable(StringTable.Get(1356)));
				m_StoredData.Tables.Add(createReportsDatatable());
			}
			catch (Exception ex)
			{
				Log.Instance.Error(ex.Message, StringTable.Get(1366));
			}
		}

		public bool checkAndLoadData(string filepath)
		{
			bool result = false;
			try
			{
				if (System.IO.File.Exists(filepath))
				{
					// Built with the same two arguments as in SaveSettings.
					XMLEncryptor encryptor = new XMLEncryptor(StringTable.Get(1398), StringTable.Get(1514));
					// The loaded set replaces the current one even when it is null, so a null read
					// leaves no tables at all.
					m_StoredData = encryptor.ReadEncryptedXML(filepath);
					if (m_StoredData != null)
					{
						result = true;
					}
				}
			}
			catch (Exception ex)
			{
				Log.Instance.Error(ex.Message, StringTable.Get(1638));
			}

			return result;
		}
		/// <summary>
		/// Writes the whole DataSet, reports included. Paths with the suffix tested below go
		/// through XMLEncryptor; any other path gets plain XML with the schema, so column types
		/// survive a reload.
		/// </summary>
		public bool SaveSettings(string filepath)
		{
			bool result = false;
			try
			{
				string directory = System.IO.Path.GetDirectoryName(filepath);
				// A bare file name gives an empty directory, and then nothing is created.
				if (!string.IsNullOrEmpty(directory) && !System.IO.Directory.Exists(directory))
				{
					System.IO.Directory.CreateDirectory(directory);
				}
				if (filepath.EndsWith(StringTable.Get(1674)))
				{
					XMLEncryptor encryptor = new XMLEncryptor(StringTable.Get(1398), StringTable.Get(1514));
					encryptor.WriteEncryptedXML(m_StoredData, filepath);
					result = true;
				}
				else
				{
					m_StoredData.WriteXml(filepath, XmlWriteMode.WriteSchema);
					result = true;
				}
			}
			catch (Exception ex)
			{
				Log.Instance.Error(ex.Message, StringTable.Get(1686));
			}

			return result;
		}

		/// <summary>
		/// Returns the new row's Id: one more than the largest existing Id, found by a full scan.
		/// Ids 1, 2 and 5 give 6, and an empty table gives 1. Gaps left by removed rows are not
		/// reused below the maximum.
		/// </summary>
		public ulong AddOBFCMReportData(OBDCom.OBFCMEventArgs oBFCMEventArgs)
		{
			ulong max = 0;

			try
			{
				DataRow row = Reports.NewRow();

				foreach (DataRow report in Reports.Rows)
				{
					// Field<ulong> throws if a row's Id is null, and the whole add then fails with
					// 0.
					ulong ReportId = report.Field<ulong>(StringTable.Get(370));
					max = Math.Max(max, ReportId);
				}

				row[StringTable.Get(370)] = max + 1;
				// New reports start unsent, and MarkDataAsSent later flips this flag.
				row[StringTable.Get(378)] = false;
				row[StringTable.Get(398)] = oBFCMEventArgs.TimeReached;
				row[StringTable.Get(420)] = oBFCMEventArgs.Data.GetReadiness.SupportedToBinaryString();
				row[StringTable.Get(460)] = oBFCMEventArgs.Data.GetReadiness.ReadyToBinaryString();
				row[StringTable.Get(492)] = oBFCMEventArgs.Data.MILOn.ToString();
				row[StringTable.Get(506)] = oBFCMEventArgs.Data.DTCCount;
				row[StringTable.Get(526)] = oBFCMEventArgs.Data.DTCs;
				row[StringTable.Get(538)] = oBFCMEventArgs.Data.TemporaryDTCCount;
				row[StringTable.Get(576)] = oBFCMEventArgs.Data.TempDTCs;
				row[StringTable.Get(606)] = oBFCMEventArgs.Data.VIN;
				row[StringTable.Get(616)] = oBFCMEventArgs.Data.TotalDistanceTravelled.ToString();
				row[StringTable.Get(664)] = oBFCMEventArgs.Data.TotalFuelConsumed.ToString();
				row[StringTable.Get(702)] = oBFCMEventArgs.Data.TotalFuelConsumedInChargeDepletingOperation.ToString();
				row[StringTable.Get(792)] = oBFCMEventArgs.Data.TotalFuelConsumedInDriverSelectableChargeIncreasingOperation.ToString();
				row[StringTable.Get(916)] = oBFCMEventArgs.Data.TotalDistanceTravelledInChargeDepletingOperationWithEngineOff.ToString();
				row[StringTable.Get(1042)] = oBFCMEventArgs.Data.TotalDistanceTravelledInChargeDepletingOperationWithEngineOn.ToString();
				row[StringTable.Get(1166)] = oBFCMEventArgs.Data.TotalDistanceTravelledInDriverSelectableChargeIncreasingOperation.ToString();
				row[StringTable.Get(1300)] = oBFCMEventArgs.Data.TotalGridEnergyIntoBattery.ToString();
				Reports.Rows.Add(row);
			}
			catch (Exception ex)
			{
				Log.Instance.Error(ex.Message, StringTable.Get(1714));
				// 0 is no report's Id: nothing was stored.
				return 0;
			}

			return max + 1;
		}
		/// <summary>
		/// Scans for the first row with the given Id and returns null if none matches. The stored
		/// timestamp and the string totals are turned back into values by ToString and Parse under
		/// the current culture, so a file written under another culture can fail to parse here.
		/// </summary>
		public OBFCMData GetOBFCMData(ulong Id)
		{
			OBFCMData oBFCMData = null;
			try
			{
				foreach (DataRow report in Reports.Rows)
				{
					ulong ReportId = (ulong)report[StringTable.Get(370)];

					if (ReportId == Id)
					{
						// The object is created before the parses; if a parse throws, null is
						// returned instead.
						oBFCMData = new OBFCMData();
						// The header fields come from settings row 0, not from the report, so they
						// reflect the settings at read time.
						oBFCMData.Header.typ = Settings.Rows[0][StringTable.Get(208)].ToString();
						oBFCMData.Header.kid = Settings.Rows[0][StringTable.Get(218)].ToString();
						oBFCMData.Header.jku = Settings.Rows[0][StringTable.Get(228)].ToString();
						oBFCMData.Payload.obdReadoutTimestamp = DateTime.Parse(report[StringTable.Get(398)].ToString());
						oBFCMData.Payload.VehicleIdentificationNumber = report[StringTable.Get(606)].ToString();
						oBFCMData.Payload.totalFuelConsumed = double.Parse(report[StringTable.Get(664)].ToString());
						oBFCMData.Payload.totalDistanceTravelled = double.Parse(report[StringTable.Get(616)].ToString());
						oBFCMData.Payload.totalFuelConsumedChargeDepleting = double.Parse(report[StringTable.Get(702)].ToString());
						oBFCMData.Payload.totalFuelConsumedChargeIncreasing = double.Parse(report[StringTable.Get(792)].ToString());
						oBFCMData.Payload.totalDistanceTravelledChargeDepletingWithEngineOn = double.Parse(report[StringTable.Get(1042)].ToString());
						oBFCMData.Payload.totalDistanceTravelledChargeDepletingWithEngineOff = double.Parse(report[StringTable.Get(916)].ToString());
						oBFCMData.Payload.totalDistanceTravelledChargeIncreasing = double.Parse(report[StringTable.Get(1166)].ToString());
						oBFCMData.Payload.totalGridEnergyConsumed = double.Parse(report[StringTable.Get(1300)].ToString());
						break;
					}
				}
			}
			catch (Exception ex)
			{
				Log.Instance.Error(ex.Message, StringTable.Get(1754));
				oBFCMData = null;
			}

			return oBFCMData;
		}


		/// <summary>
		/// Flags only the first row with this Id. The change stays in memory until SaveSettings
		/// writes the file.
		/// </summary>
		public bool MarkDataAsSent(ulong Id)
		{
			bool result = false;
			try
			{
				foreach (DataRow report in m_StoredData.Tables[StringTable.Get(20)].Rows)
				{
					ulong ReportId = (ulong)report[StringTable.Get(370)];

					if (ReportId == Id)
					{
						report[StringTable.Get(378)] = true;
						result = true;
						break;
					}
				}
			}
			catch (Exception ex)
			{
				Log.Instance.Error(ex.Message, StringTable.Get(1782));
			}
			return result;
		}


		public string GetReportServer()
		{
			return Settings.Rows[0][StringTable.Get(180)].ToString();
		}

		/// <summary>
		/// The column key is the enum member's name, so this succeeds only where a Settings column
		/// has exactly that name. Otherwise the indexer throws, which is logged and returns false.
		/// </summary>
		public bool setSetting(eSettingsValues setting, string value)
		{
			bool result = false;
			try
			{
				Settings.Rows[0][GetSettingStringValue(setting)] = value;
				result = true;
			}
			catch (Exception ex)
			{
				Log.Instance.Error(ex.Message, StringTable.Get(1814));
			}
			return result;
		}

		public bool setSetting(string setting, string value)
		{
			bool result = false;
			try
			{
				Settings.Rows[0][setting] = value;
				result = true;
			}
			catch (Exception ex)
			{
				Log.Instance.Error(ex.Message, StringTable.Get(1918));
			}
			return result;
		}

		/// <summary>
		/// Returns the raw cell object, for example a long for the typed date column. Returns null
		/// on failure.
		/// </summary>
		public object GetSetting(eSettingsValues setting)
		{
			try
			{
				return Settings.Rows[0][GetSettingStringValue(setting)];
			}
			catch (Exception ex)
			{
				Log.Instance.Error(ex.Message, StringTable.Get(2002));
			}
			return null;
		}

		public object GetSetting(string setting)
		{
			try
			{
				return Settings.Rows[0][setting];
			}
			catch (Exception ex)
			{
				Log.Instance.Error(ex.Message, StringTable.Get(2076));
			}
			return null;
		}

		public DataTable GetReports()
		{
			try
			{
				return Reports;
			}
			catch (Exception ex)
			{
				Log.Instance.Error(ex.Message, StringTable.Get(2132));
			}
			return null;
		}

		/// <summary>
		/// Deletes reports whose timestamp is more than 24 hours before now. At 12:00, a report
		/// stamped 11:59 the previous day goes, while one stamped 12:01 stays.
		/// </summary>
		public int RemoveOldReports()
		{
			int removed = 0;
			try
			{
				DateTime now = DateTime.Now;
				// Walking backwards keeps the remaining indices valid, because Delete on a row
				// added since the last AcceptChanges removes it from the collection at once.
				for (int i = Reports.Rows.Count - 1; i >= 0; i--)
				{
					DataRow row = Reports.Rows[i];
					if ((DateTime)row[StringTable.Get(398)] < now.AddHours(-24))
					{
						row.Delete();
						removed++;
					}
				}

				// Removes rows marked as deleted and also commits every other pending change in
				// Reports, such as sent flags.
				Reports.AcceptChanges();
			}
			catch (Exception ex)
			{
				Log.Instance.Error(ex.Message, StringTable.Get(2156));
			}
			return removed;
		}
	}
}
