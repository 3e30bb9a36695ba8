/*
 * Tests the reporter's storage, encryption and language handling, reaching private members through
 * reflection where needed. DBHandler starts empty with CreateDatabase, is filled with reports from
 * ReportTests.Report, saved to a file and read back by a second handler. Form1's encryption
 * helpers and LoadJWT run without a form ever being shown. LanguageHandling is pointed at a
 * temporary Localisation folder by changing the process's current directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using OBDCom;
using OBFCMReporter;
using Xunit;

namespace Tests
{
    public class ReporterTests
    {
        [Fact]
        public void StoresReportsAndKeepsThemEncrypted()
        {
            DBHandler db = new DBHandler();
            db.CreateDatabase();
            Assert.False(db.EncryptedCommunication);

            // Report ids are handed out from 1 in the order reports are added.
            ulong first = db.AddOBFCMReportData(new OBFCMEventArgs(new OBFCM(ReportTests.Report()), DateTime.Now));
            // The timestamp lies 25 hours back, so RemoveOldReports takes this report and keeps
            // the first.
            ulong old = db.AddOBFCMReportData(new OBFCMEventArgs(new OBFCM(ReportTests.Report()), DateTime.Now.AddHours(-25)));
            Assert.Equal(1UL, first);
            Assert.Equal(2UL, old);

            OBFCMData data = db.GetOBFCMData(first);
            Assert.Equal("WVWZZZ1JZXW000001", data.Payload.VehicleIdentificationNumber);
            Assert.Equal(1234.5, data.Payload.totalDistanceTravelled);
            Assert.Equal(123.45, data.Payload.totalFuelConsumed);
            Assert.Equal(2.56, data.Payload.totalFuelConsumedChargeDepleting);
            Assert.Equal(5.12, data.Payload.totalFuelConsumedChargeIncreasing);
            Assert.Equal(1, data.Payload.totalDistanceTravelledChargeDepletingWithEngineOff);
            Assert.Equal(2, data.Payload.totalDistanceTravelledChargeDepletingWithEngineOn);
            Assert.Equal(3, data.Payload.totalDistanceTravelledChargeIncreasing);
            Assert.Equal(5.5, data.Payload.totalGridEnergyConsumed);

            Assert.True(db.MarkDataAsSent(first));
            // Only a stored id can be marked as sent; 99 was never added.
            Assert.False(db.MarkDataAsSent(99));
            Assert.Equal(1, db.RemoveOldReports());
            Assert.Null(db.GetOBFCMData(old));

            // A new GUID-named directory per run; StringTable.Get(1674) yields "str1674", giving
            // the file name "Serverstr1674".
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Server" + StringTable.Get(1674));
            Assert.True(db.SaveSettings(path));
            // The saved file does not hold the VIN as plain text.
            Assert.DoesNotContain("WVWZZZ1JZXW000001", File.ReadAllText(path));
            DBHandler loaded = new DBHandler(path);
            Assert.Equal(5.12, loaded.GetOBFCMData(first).Payload.totalFuelConsumedChargeIncreasing);
            // After the reload only report 1 remains, and the next report gets id 2 again, the id
            // of the removed report.
            Assert.Equal(2UL, loaded.AddOBFCMReportData(new OBFCMEventArgs(new OBFCM(ReportTests.Report()), DateTime.Now)));

            File.WriteAllText(path, "not encrypted");
            // Text that SaveSettings did not produce is refused with false.
            Assert.False(new DBHandler().checkAndLoadData(path));
        }

        [Fact]
        public void EncryptsTheConfigurationText()
        {
            string text = "\"kid\":\"key-1\",\r\n\"n\":\"abc\"";
            // The same GetLosenord passphrase encrypts and decrypts; a different passphrase
            // throws.
            string cipherText = Form1.Encrypt(text, Form1.GetLosenord());
            Assert.DoesNotContain("key-1", cipherText);
            Assert.Equal(text, Form1.Decrypt(cipherText, Form1.GetLosenord()));
            // The stored DefaultData setting decrypts to an empty string.
            Assert.Equal("", Form1.Decrypt(OBFCMReporter.Properties.Settings.Default.DefaultData, Form1.GetLosenord()));
            Assert.ThrowsAny<Exception>(() => Form1.Decrypt(cipherText, "another passphrase"));

            // Read JWT: a key file's brace line holds no key, and the lines after it are read.
            Form1 form = (Form1)FormatterServices.GetUninitializedObject(typeof(Form1));
            DBHandler db = new DBHandler();
            db.CreateDatabase();
            // GetUninitializedObject runs no constructor, so the private m_dbHandler field is set
            // here to a created database.
            typeof(Form1).GetField("m_dbHandler", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, db);
            MethodInfo loadJWT = typeof(Form1).GetMethod("LoadJWT", BindingFlags.NonPublic | BindingFlags.Instance);
            // The key file's lines are passed as a list, and LoadJWT returns true for them.
            Assert.True((bool)loadJWT.Invoke(form, new object[] { new List<string> { "{", "\"kid\":\"key-1\",", "}" } }));
        }

        [Fact]
        public void LoadsSwitchesAndExtendsTheLanguageFiles()
        {
            // LoadLocalizations looks for the Localisation folder under the current directory, so
            // a fresh temporary one is built and made current below.
            string directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Localisation")).FullName;
            File.WriteAllText(Path.Combine(directory, "Broken.localization.xml"), "<Localization><string name=\"btnSend\" Text=\"Send\" /></Localization>");
            string current = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = Path.GetDirectoryName(directory);
                // A file holding a string entry but no Information element is rejected with
                // MalformedLanguageFileException.
                Assert.Throws<LanguageHandling.MalformedLanguageFileException>(() => LanguageHandling.LoadLocalizations());

                File.Delete(Path.Combine(directory, "Broken.localization.xml"));
                // The English file is copied from the test run's own Localisation folder.
                File.Copy(Path.Combine(current, "Localisation", "English.localization.xml"), Path.Combine(directory, "English.localization.xml"));
                File.WriteAllText(Path.Combine(directory, "Nederlands.localization.xml"), "<Localization><Information name=\"Nederlands\" English=\"Dutch\" /><string name=\"btnSend\" Text=\"Verstuur\" /></Localization>");
                Assert.True(LanguageHandling.LoadLocalizations());
                Assert.Equal(new[] { "English", "Nederlands" }, LanguageHandling.GetAvailableLanguages());

                Assert.Equal("Send", LanguageHandling.GetLocalization("btnSend"));
                Assert.True(LanguageHandling.SetLocalization("Nederlands"));
                Assert.Equal("Verstuur", LanguageHandling.GetLocalization("btnSend"));
                Assert.False(LanguageHandling.SetLocalization("Klingon"));

                // An unknown key comes back unchanged and is added as a new entry to the selected
                // language's file, here Nederlands.
                Assert.Equal("New status text", LanguageHandling.GetLocalization("New status text"));
                Assert.Contains("name=\"New status text\"", File.ReadAllText(Path.Combine(directory, "Nederlands.localization.xml")));
            }
            finally
            {
                // The current directory is process-wide, so it is restored even when an assertion
                // fails.
                Environment.CurrentDirectory = current;
            }
        }
    }
}
