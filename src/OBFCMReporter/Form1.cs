/*
 * Finds OBD devices over Bluetooth or FTDI serial, pairs with one and connects to it, stores the
 * reports it sends in a local database held by DBHandler, and posts each report to a report server
 * as an RS256-signed JWT. Form1_Load loads the settings file from the common application data
 * folder. If that file is missing, it decrypts the default data from the application settings
 * instead, and then starts auto-connect to the stored device. OBDPlus_DeviceConnected hooks
 * c_OBFCMReceived, which stores the report, acknowledges it, sends it when automatic sending is
 * on, and rewrites the settings file. Helpers that touch controls check InvokeRequired and call
 * themselves again through Invoke, so device and network callbacks can update the UI from any
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net.Http;
using Utils;
using OBDCom;

using Jose;
using System.Text;
using System.IO.Ports;
using InTheHand.Net.Sockets;
using System.Drawing;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Diagnostics;
using InTheHand.Net.Bluetooth;
using System.Data;
using System.Security.Cryptography;
using System.IO;
using NLog;
using System.Reflection;


namespace OBFCMReporter
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Delegate types used by the UI helpers below to re-invoke themselves through
        /// Control.Invoke; each signature matches the helper that creates it.
        /// </summary>
        private delegate void SetDataSourceCallback(List<OBDDevice> lpeers);
        private delegate void SetDtDataSourceCallback(DataTable data, DataGridView c);
        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread; it is created and started at
        /// the end of the settings handling in Form1_Load.
        /// </summary>
        private Timer dbCleanerTimer;
        private delegate void ReportStatusCallback(string output);
        private delegate void DeviceAddressCallback(string address);
        private delegate void SetCloudStatusCallback(eCloudStatus status);
        private delegate void ChangeBackGroundColor(ToolStripStatusLabel tsl, System.Drawing.Color clr);

        /// <summary>
        /// State shown by the cloud icon in the status strip; SetCloudStatus maps each value to an
        /// image, and only Good and Bad are set in this file.
        /// </summary>
        enum eCloudStatus
        {
            Unkonwn, Good, Bad
        }

        private readonly string Losenord;

        /// <summary>
        /// Every device reported by discovery, kept across discovery events; duplicates are
        /// filtered with List.Contains, so OBDDevice equality decides what counts as already known.
        /// </summary>
        private List<OBDDevice> allDevices = new List<OBDDevice>();
        /// <summary>
        /// The device being auto-connected or already connected; btnConnect_Click replaces it, and
        /// OBDPlus_DeviceConnected adopts the event's device only while this is null.
        /// </summary>
        private OBDDevice ConnectedDevice;
        /// <summary>
        /// Created by btnSearch_Click; btnPair_Click and btnConnect_Click use it to unsubscribe
        /// from discovery and stop searching.
        /// </summary>
        private DeviceFinder m_df;
        /// <summary>
        /// One HttpClient shared by every report post, so connections can be reused across sends.
        /// </summary>
        static readonly HttpClient client = new HttpClient();
        private OBFCMData pl = new OBFCMData();

        /// <summary>
        /// Holds the settings and report tables; created in Form1_Load and replaced by
        /// btnCreateSettingsDatabase_Click.
        /// </summary>
        private DBHandler m_dbHandler;

        public Form1()
        {
            Losenord = "PASSPHRASE_PLACEHOLDER";
            
            InitializeComponent();
        }

        /// <summary>
        /// Returns true when the localizations load. On either kind of failure it logs, shows an
        /// error box, asks the application to exit and returns false. Application.Exit only asks
        /// the message loops to end, so the false result still lets Form1_Load skip the language
        /// setup.
        /// </summary>
        private static bool LoadLanguages()
        {
            try
            {
                LanguageHandling.LoadLocalizations();
                return true;
            }
            catch (LanguageHandling.MalformedLanguageFileException misFormatted)
            {
                Log.Instance.Info("FATAL error! Bad language file: " + misFormatted.ToString() + " , Application will exit! ");
                if (MessageBox.Show("FATAL error - Malformed language file: \r\n\r\n" + misFormatted.ToString() + "\r\n\r\n"
                + "OBFCMReporter will exit!", "FATAL Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                {
                    Application.Exit();
                }
                return false;
            }
            catch (Exception e)
            {
                Log.Instance.Info("FATAL error! Bad language file: " + e.ToString());
                if (MessageBox.Show("FATAL error! Other error: \r\n\r\n"
                + "OBFCMReporter will exit!", "FATAL Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                {
                    Application.Exit();
                }
                return false;
            }

        }


        #region GUI_Handling
        private bool loaded;
        // Mono raises Load again when ShowInTaskbar changes; Windows raises it once.
        protected override void OnLoad(EventArgs e)
        {
            // Returning before base.OnLoad on a repeat call keeps Form1_Load from running twice,
            // which would otherwise create a second DBHandler, cleaner timer and auto-connecting
            // device.
            if (loaded) return;
            loaded = true;
            base.OnLoad(e);
        }

        private void Form1_Load(object sender, EventArgs e)
        {

            try
            {
                // The configuration tab starts hidden; tssCompanyLogo_Click adds it back only
                // after the password dialog returns OK.
                tabControl1.Controls.Remove(tabConfiguration);

                //Handling of the Settings Database
                m_dbHandler = new DBHandler();
                // A true result means the settings file was read. A false result takes the else
                // branch, which builds the database from the encrypted default data.
                if (m_dbHandler.checkAndLoadData(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/GardeVanFCM/Server.txt"))
                {
                    ReportStatus(LanguageHandling.GetLocalization("Database loaded"));


                    //Search the default device
                    string deviceaddress = m_dbHandler.DeviceAddress;
                    string connectiontype = m_dbHandler.ConnectionType;
                    bool encryptedcomm = m_dbHandler.EncryptedCommunication;

                    // A setting whose value is still its own key name is treated as having no
                    // device configured, so auto-connect only starts for a real address and type.
                    if (deviceaddress != "DeviceAddress" && connectiontype != "ConnectionType")
                    {
                        // The connection-change handler is attached before StartAutoConnect so
                        // that a connection made as soon as auto-connect starts still reaches
                        // OBDPlus_DeviceConnected.
                        ConnectedDevice = GetDevice(deviceaddress, connectiontype, encryptedcomm);
                        ConnectedDevice.DeviceConnectionChange += OBDPlus_DeviceConnected;
                        ConnectedDevice.StartAutoConnect();

                        tssOBDPlusAddress.Text = deviceaddress;
                    }
                    else
                    {
                        // A dash on a red background marks that no device is stored;
                        // btnConnect_Click later sets the address and turns the background white.
                        tssOBDPlusAddress.Text = "-";
                        tssOBDPlusAddress.BackColor = Color.Red;
                    }

                }
                else
                {
                    Log.Instance.Error("There is no Local cache");
                    //Load default configuration
                    List<string> lstdata = new List<string>();
                    // DefaultData holds Base64 ciphertext, which Decrypt turns into text.
                    // Splitting on both CR and LF with RemoveEmptyEntries drops the empty pieces
                    // that CRLF line ends would otherwise leave between lines.
                    string data = Decrypt(Properties.Settings.Default.DefaultData, GetLosenord());

                    lstdata.AddRange(data.Split(new char[]{'\n','\r' }, StringSplitOptions.RemoveEmptyEntries));

                    // The database is created before LoadJWT so that setSetting has tables to
                    // write into. SaveSettings then writes the file that checkAndLoadData reads on
                    // the next start.
                    m_dbHandler.CreateDatabase();
                    LoadJWT(lstdata);
                    m_dbHandler.SaveSettings(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/GardeVanFCM/Server.txt");

                    ReportStatus(LanguageHandling.GetLocalization("There is no Local cache"));
                }
                // Old reports are purged once at start-up and then every 60000 ms, that is once a
                // minute, by dbtimertick.
                m_dbHandler.RemoveOldReports();
                dbCleanerTimer = new Timer();
                dbCleanerTimer.Interval = 60000;
                dbCleanerTimer.Tick += new EventHandler(dbtimertick);
                dbCleanerTimer.Start();

                // Both grids are bound only after the settings branch has run, so they show
                // whichever database was loaded or created above.
                SetDtDataSource(m_dbHandler.Reports, dgwReports);
                SetDtDataSource(m_dbHandler.Settings, dgwSettings);


                //Handling the found OBD devices and the Settings DataGridView's
                List<OBDDevice> obds = new List<OBDDevice>();
                // Binds an empty device list, so the found-devices grid starts empty until
                // cDeviceDiscovered supplies allDevices.
                SetDataSource(obds);

                // MinimizeToTray is read only here, so toggling it in the menu takes effect at the
                // next start.
                if(Properties.Settings.Default.MinimizeToTray)
                {
                    minimizeToTrayToolStripMenuItem.Checked = true;
                    this.ShowInTaskbar = false;
                }

                if(Properties.Settings.Default.StartMinimized)
                {
                    // The minimized state is handled by Form1_Resize, which shows the tray balloon
                    // and hides the taskbar button.
                    WindowState = FormWindowState.Minimized;
                    startMinimizedToolStripMenuItem.Checked = true;
                }

                // Setting Checked raises CheckedChanged when the value differs from the designer
                // default, and that handler only saves the same value back.
                chkSendAutomatically.Checked = Properties.Settings.Default.SendAutomatically;

                if (LoadLanguages())
                {

                    try
                    {
                        foreach (string l in LanguageHandling.GetAvailableLanguages())
                        {
                            cboLanguage.Items.Add(l);
                        }

                        // The language is applied and SelectedItem is set before
                        // SelectedIndexChanged is hooked, so this initial selection does not run
                        // the handler or save the setting again.
                        implementLanguage(Properties.Settings.Default.CurrentLanguage);

                        cboLanguage.SelectedItem = Properties.Settings.Default.CurrentLanguage;
                        cboLanguage.SelectedIndexChanged += cboLanguage_SelectedIndexChanged;

                    }
                    catch (Exception le)
                    {
                        Log.Instance.Error(le.Message, ":Form1");
                    }
                }


            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, ":Form1");
            }  
        }

        /// <summary>
        /// The timer is stopped while RemoveOldReports runs and started again afterwards, so the
        /// next one-minute interval counts from the end of the purge.
        /// </summary>
        private void dbtimertick(object sender, EventArgs e)
        {
            dbCleanerTimer.Stop();
            m_dbHandler.RemoveOldReports();
            dbCleanerTimer.Start();
        }


        private void implementLanguage(string language)
        {
            LanguageHandling.SetLocalization(language);
            Loop(Controls);

            tssSWVersion.Text = LanguageHandling.GetLocalization(tssSWVersion.Name);
            tssUserSettings.Text = LanguageHandling.GetLocalization(tssUserSettings.Name);
            minimizeToTrayToolStripMenuItem.Text = LanguageHandling.GetLocalization(minimizeToTrayToolStripMenuItem.Name);
            startMinimizedToolStripMenuItem.Text = LanguageHandling.GetLocalization(startMinimizedToolStripMenuItem.Name);
            // tabConfiguration may be detached from tabControl1 at this point, in which case Loop
            // cannot reach it, so it is translated here directly.
            tabConfiguration.Text = LanguageHandling.GetLocalization(tabConfiguration.Name);
            tabOBFCMReports.Text = LanguageHandling.GetLocalization(tabOBFCMReports.Name);
            tabOBDHandling.Text = LanguageHandling.GetLocalization(tabOBDHandling.Name);
            cmsOBFCM.Text = LanguageHandling.GetLocalization(cmsOBFCM.Name);


            tsmShowForm.Text = LanguageHandling.GetLocalization(tsmShowForm.Name);
            tsmReadData.Text = LanguageHandling.GetLocalization(tsmReadData.Name);

            foreach (DataGridViewColumn idc in dgwReports.Columns)
            {
                idc.HeaderText = LanguageHandling.GetLocalization(idc.Name);
            }

            foreach (DataGridViewColumn odc in dgwFoundDevices.Columns)
            {
                odc.HeaderText = LanguageHandling.GetLocalization(odc.Name);
            }

            //Software version number
            tssSWVersion.Text += "_" + Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
        }

        /// <summary>
        /// Walks the control tree depth first and sets each control's Text from its Name.
        /// Containers get their own text before their children are visited.
        /// </summary>
        private void Loop(Control.ControlCollection controls)
        {
            foreach (Control c in controls)
            {
                if(c.HasChildren)
                {
                    c.Text = LanguageHandling.GetLocalization(c.Name);
                    Loop(c.Controls);
                }
                else
                {
                    c.Text = LanguageHandling.GetLocalization(c.Name);
                }
            }
        }


        /// <summary>
        /// Stops auto-connect on the current device before starting an active search for both BT
        /// and FTDI devices. The handler is detached first so the stopped device reports no further
        /// connection changes. Search stays disabled until Pair or Connect enables it again.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            List<OBDDevice.eConnectionTypes> ctypes = new List<OBDDevice.eConnectionTypes>();

            try
            {
                ctypes.Add(OBDDevice.eConnectionTypes.BT);
                ctypes.Add(OBDDevice.eConnectionTypes.FTDI);

                if (ConnectedDevice != null)
                {
                    ConnectedDevice.DeviceConnectionChange -= OBDPlus_DeviceConnected;
                    ConnectedDevice.StopAutoConnect();
                    ReportStatus(LanguageHandling.GetLocalization("Stopping autoconnect for: ") + ConnectedDevice.DeviceAddress + LanguageHandling.GetLocalization(" since we are actively searching"));
                }

                
                m_df = new DeviceFinder(ctypes, true); //Do an "Active search"
                foreach (OBDDevice.eConnectionTypes eType in m_df.ConnectionTypes)
                {
                    ReportStatus(LanguageHandling.GetLocalization("Searching for ") + eType.ToString() + "\r\n");
                }

                m_df.DevicesDiscovered -= cDeviceDiscovered; //Just to rule out duplicated events. if not in place there might be 2
                m_df.DevicesDiscovered += cDeviceDiscovered;
                m_df.StartSearching();
                btnSearch.Enabled = false;

            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            }  
        }


        #endregion


        /// <summary>
        /// Generats the Token used for verification and authentication
        /// </summary>
        /// <param name="pl"></param>
        /// <returns></returns>
        private string GenerateToken(OBFCMData pl)
        {
            // Stays empty when building the key or encoding fails, and that empty string is what
            // the caller receives.
            string token = "";
            try
            {
                // The settings e, n and d, stored by LoadJWT, give the RSA public exponent,
                // modulus and private exponent; the other Jwk parameters are passed as null.
                var jwk = new Jwk(m_dbHandler.GetSetting("e").ToString(),
                m_dbHandler.GetSetting("n").ToString(),
                null, null,
                m_dbHandler.GetSetting("d").ToString(),
                null, null, null);

                var payload = pl.Payload.GetPayloadAsDictionary();

                // Signs the payload dictionary with RS256 and adds the report's own header entries
                // to the JWS header.
                token = JWT.Encode(payload, jwk, JwsAlgorithm.RS256, pl.Header.GetHeaderAsDictionary());
            }
            catch (Exception e)
            {
                ReportStatus(LanguageHandling.GetLocalization("GenerateToken - Unknown error ") + e.Message);
                Log.Instance.Error(e.Message, "Form1");
            }  
            return token;
        }


        /// <summary>
        /// Helpfunction for setting the datasource on the foundDevice datagridview
        /// </summary>
        /// <param name="lpeers"></param>
        private void SetDataSource(List<OBDDevice> lpeers)
        {
            try
            {
                // When called from a non-UI thread, the call is re-run synchronously on the UI
                // thread with the same list.
                if (this.dgwFoundDevices.InvokeRequired)
                {
                    SetDataSourceCallback d = new SetDataSourceCallback(SetDataSource);
                    Invoke(d, new object[] { lpeers });
                }
                else
                {
                    // Clearing DataSource first forces a rebind even when the same list instance
                    // is passed again, as cDeviceDiscovered does with allDevices.
                    this.dgwFoundDevices.DataSource = null;
                    this.dgwFoundDevices.DataSource = lpeers;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            }  
        }


        /// <summary>
        /// Helpfunction for setting the DataTable into the corresponding DataGridView
        /// </summary>
        /// <param name="data"></param>
        /// <param name="c"></param>
        private void SetDtDataSource(DataTable data, DataGridView c)
        {
            try
            {
                // Any control on the form answers InvokeRequired for the same UI thread, so
                // checking the device grid also covers the grid passed in as c.
                if (dgwFoundDevices.InvokeRequired)
                {
                    SetDtDataSourceCallback d = new SetDtDataSourceCallback(SetDtDataSource);
                    Invoke(d, new object[] { data, c });
                }
                else
                {

                    c.DataSource = null;
                    c.DataSource = data;

                    // Rebinding regenerates columns with their raw names as headers, so the
                    // headers of both grids are translated again after every bind.
                    foreach (DataGridViewColumn idc in dgwReports.Columns)
                    {
                        idc.HeaderText = LanguageHandling.GetLocalization(idc.Name);
                    }

                    foreach (DataGridViewColumn odc in dgwFoundDevices.Columns)
                    {
                        odc.HeaderText = LanguageHandling.GetLocalization(odc.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            }  
        }


        /// <summary>
        /// Event for eventually new found OBD devices
        /// Handles duplicates and sets the datasource to the gridview
        /// </summary>
        private void cDeviceDiscovered(object sender, DiscoveryEventArgs e)
        {
            // The grid is rebound only when an event brought at least one device not already in
            // allDevices.
            bool hasAdd = false;
            try
            { 
                foreach (OBDDevice d in e.Devices)
                {
                    if (!allDevices.Contains(d))
                    {
                        hasAdd = true;
                        allDevices.Add(d);
                    }
                }
                if (hasAdd == true)
                {
                    SetDataSource(allDevices);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            }  
        }


        /// <summary>
        /// Event for pairing of a selected bluetooth OBD device
        /// </summary>
        private void btnPair_Click(object sender, EventArgs e)
        {
            try
            {

                // Uses the first selected row. With no selection, SelectedRows[0] throws, and the
                // catch below logs the error.
                string address = dgwFoundDevices.SelectedRows[0].Cells["DeviceAddress"].Value.ToString() ?? "-";

                int len = allDevices.Count;
                // Only the first device with the matching address is paired; the loop breaks after
                // it whether or not pairing succeeded.
                for (int i = 0; i < len; i++)
                {
                    if (address == allDevices[i].DeviceAddress)
                    {
                        bool paired = allDevices[i].Pair();
                        ReportStatus(LanguageHandling.GetLocalization("Pairing with ") + address + " Success: " + paired.ToString());
                        // After a successful pairing, discovery is stopped and Connect and Search
                        // are enabled, so the user can connect to the newly paired device.
                        if (paired == true)
                        {
                            btnConnect.Enabled = true;
                            btnSearch.Enabled = true;
                            m_df.DevicesDiscovered -= cDeviceDiscovered;
                            m_df.StopSearching();
                            ReportStatus(LanguageHandling.GetLocalization("We stop searching, press connect and the program will reconnect"));
                            break;
                        }
                        break;
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            }  
        }


        /// <summary>
        /// Event for Removing a pair from an OBD device
        /// </summary>
        private void btnUnLink_Click(object sender, EventArgs e)
        {
            try
            {
                // There is no break in this loop, so every listed device with the selected address
                // is asked to forget its pairing.
                string address = dgwFoundDevices.SelectedRows[0].Cells["DeviceAddress"].Value.ToString() ?? "-";
                int len = allDevices.Count;
                for (int i = 0; i < len; i++)
                {
                    if (allDevices[i].DeviceAddress == address)
                    {
                        bool forgotten = allDevices[i].Forget();
                        ReportStatus(LanguageHandling.GetLocalization("Unpairing with ") + address + " Success: " + forgotten.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            }  
        }

        /// <summary>
        /// Method to send the report to the report server
        /// </summary>
        /// <param name="id">Id of the report to be sent. This is the Local ID beeing in the DB</param>
        /// <returns></returns>
        private async Task SendReportAsync(ulong id)
        {
            // Loads the report by local id, signs it with GenerateToken and posts the token to the
            // server address from the settings. The report is marked as sent only on a success
            // status, and the cloud icon is set from the result. A null report only produces a
            // status message.
            try
            {
                OBFCMData pl = m_dbHandler.GetOBFCMData(id);

                if(pl != null)
                {
                    // The signed token string is the whole request body, sent as UTF-8 with a JSON
                    // content type.
                    StringContent httpContent = new StringContent(GenerateToken(pl), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync(m_dbHandler.GetReportServer(), httpContent);

                    // The body is read before the status check so it can be shown on failure and
                    // logged in both cases.
                    String resp = await response.Content.ReadAsStringAsync();

                    if (response.IsSuccessStatusCode)
                    {
                        SetCloudStatus(eCloudStatus.Good);
                        m_dbHandler.MarkDataAsSent(id);
                        ReportStatus(LanguageHandling.GetLocalization("Data accepted by the server!"));
                    }
                    else
                    {
                        SetCloudStatus(eCloudStatus.Bad);
                        ReportStatus(LanguageHandling.GetLocalization("Server did not respond") + "_" + resp);
                    }
                    Log.Instance.Debug(resp);
                }
                else
                {
                    ReportStatus(LanguageHandling.GetLocalization("Id is not found the database"));
                }
                
            }
            catch (Exception send)
            {
                Log.Instance.Error(send.Message, "Form1");
            } 
        }


        /// <summary>
        /// Event for sending reports
        /// </summary>
        private async void btnSend_Click(object sender, EventArgs e)
        {
            try
            {
                //Make sure we have something to send
                if (dgwReports.SelectedRows.Count == 1)
                {
                    DataGridViewRow selectedRow = dgwReports.SelectedRows[0];
                    // The Sent cell is parsed from its text. The unboxing cast below needs the Id
                    // column to hold ulong values; any other type throws and is logged by the
                    // catch.
                    if (!bool.Parse(selectedRow.Cells["Sent"].Value.ToString()))
                    {
                        await SendReportAsync((ulong)selectedRow.Cells["Id"].Value);
                    }
                    else
                    {
                        ReportStatus(LanguageHandling.GetLocalization("The selected report is already marked as sent"));
                    }
                }
                else
                {
                    ReportStatus(LanguageHandling.GetLocalization("please select a report to send"));
                }
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            } 
        }


        /// <summary>
        /// Event for the creation of a new database with the settings
        /// </summary>
        private void btnCreateSettingsDatabase_Click(object sender, EventArgs e)
        {
            // The fresh, empty DBHandler replaces the loaded one before the dialog opens, so the
            // form uses it from here on whether or not the file is saved.
            m_dbHandler = new DBHandler();
            m_dbHandler.CreateDatabase();
            try
            {
                SaveFileDialog myDialog = new SaveFileDialog
                {
                    Filter = "Database (*.ddb)|*.ddb",
                    FilterIndex = 0,
                    RestoreDirectory = false,
                    FileName = "Server.ddb"
                };

                if (myDialog.ShowDialog() == DialogResult.OK)
                {
                    m_dbHandler.SaveSettings(myDialog.FileName);
                }
            }
            catch(Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            }  
        }


        /// <summary>
        /// Event for instantiating a new OBD deivce
        /// </summary>
        private OBDDevice GetDevice(string deviceaddress, string connectiontype, bool encryptedcom)
        {
            // Connection type strings other than "BT" fall back to FTDI, and the device returned
            // is always an OBDPlus.
            OBDDevice.eConnectionTypes eType = OBDDevice.eConnectionTypes.FTDI;
            try
            {
                switch (connectiontype)
                {
                    case "BT":
                        eType = OBDDevice.eConnectionTypes.BT;
                        break;
                    case "FTDI":
                        eType = OBDDevice.eConnectionTypes.FTDI;
                        break;
                    default:
                        eType = OBDDevice.eConnectionTypes.FTDI;
                        break;
                }
            }
            catch(Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            }
            return new OBDPlus(deviceaddress, eType, encryptedcom);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)      
        {
            // Closing writes the current settings and reports to the same file that Form1_Load
            // reads on start.
            m_dbHandler.SaveSettings(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/GardeVanFCM/Server.txt");
        }


        /// <summary>
        /// Traces the message, appends it as one line to the output box and scrolls to it; calls
        /// from other threads are re-run on the UI thread.
        /// </summary>
        private void ReportStatus(string output)
        {
            try
            {
                if (txtOutput.InvokeRequired)
                {
                    ReportStatusCallback d = new ReportStatusCallback(ReportStatus);
                    Invoke(d, new object[] { output });
                }
                else
                {
                    Log.Instance.Trace(output);
                    txtOutput.AppendText(output + "\r\n");
                    txtOutput.ScrollToCaret();
                }
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
                //Could not log into UI
            }
        }

        /// <summary>
        /// Shows the connected device's address in the status strip; it is called from the
        /// connection-change handler, which may run off the UI thread.
        /// </summary>
        private void SetAddress(string address)
        {
            try
            {
                if (txtOutput.InvokeRequired)
                {
                    DeviceAddressCallback d = new DeviceAddressCallback(SetAddress);
                    Invoke(d, new object[] { address });
                }
                else
                {
                    tssOBDPlusAddress.Text = address;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
                //Could not log into UI
            }
        }

        /// <summary>
        /// Swaps the cloud icon to match the status; calls from other threads are re-run on the UI
        /// thread first.
        /// </summary>
        private void SetCloudStatus(eCloudStatus status)
        {
            try
            {
                if (txtOutput.InvokeRequired)
                {
                    SetCloudStatusCallback d = new SetCloudStatusCallback(SetCloudStatus);
                    Invoke(d, new object[] { status });
                }
                else
                {
                    switch (status)
                    {
                        case eCloudStatus.Unkonwn:
                            tssConnectionToCloud.Image = Properties.Resources._005_cloud_computing_75_error;
                            break;
                        case eCloudStatus.Good:
                            tssConnectionToCloud.Image = Properties.Resources._042_cloud_computing_38_connected_green;
                            break;
                        case eCloudStatus.Bad:
                            tssConnectionToCloud.Image = Properties.Resources._005_cloud_computing_75_error_red;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
                //Could not log into UI
            }
        }

        /// <summary>
        /// Sets a status label's background colour on the UI thread; the connection handler uses it
        /// to turn the Bluetooth label lime when connected and red otherwise.
        /// </summary>
        private void SetBackGroundColorOnStatusLabel(ToolStripStatusLabel tsl, Color clr)
        {
            try
            {
                if (txtOutput.InvokeRequired)
                {
                    ChangeBackGroundColor d = new ChangeBackGroundColor(SetBackGroundColorOnStatusLabel);
                    Invoke(d, new object[] { tsl, clr });
                }
                else
                {
                    tsl.BackColor = clr;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
                //Could not log into UI
            }
        }


        /// <summary>
        /// Handles a report from the device in a fixed order: store it, refresh the report grid,
        /// acknowledge it to the device, send it to the cloud when enabled, then write the settings
        /// file. The device gets its answer before the possibly slow network send.
        /// </summary>
        private async void c_OBFCMReceived(object sender, OBFCMEventArgs oBFCMEventArgs)
        {            
            try
            {
                ReportStatus(LanguageHandling.GetLocalization("Recieved report from a module:") + oBFCMEventArgs.Data.ToString() + LanguageHandling.GetLocalization("Time set to: ") + oBFCMEventArgs.TimeReached.ToString() + "\r\n");


                //Saving data to Database
                ulong id = m_dbHandler.AddOBFCMReportData(oBFCMEventArgs); //Save data in DB

                SetDtDataSource(m_dbHandler.Reports, dgwReports);//Set DB to Datagridview for report

                //Send Ack to device, Nack when the report was not stored
                ((OBDPlus)sender).SendOBFCMAckNack(id != 0);

                //Sending to cloud
                if (Properties.Settings.Default.SendAutomatically)
                {
                    await SendReportAsync(id);
                }
                // The file is rewritten after every report, so a stored report survives even if
                // the application ends without FormClosing.
                m_dbHandler.SaveSettings(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/GardeVanFCM/Server.txt");

            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
                //Could not log into UI
            }
        }


        /// <summary>
        /// Eventhandler for connection changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OBDPlus_DeviceConnected(object sender, ConnectEventArgs e)
        {
            try
            {
                if (e.Status == OBDDevice.eDeviceStatus.Connected)
                {
                    // An existing ConnectedDevice is kept, and only a missing one is filled from
                    // the event's device.
                    if (ConnectedDevice == null)
                    {
                        ConnectedDevice = e.Device;
                    }

                    ((OBDPlus)ConnectedDevice).OBFCMReceived -= c_OBFCMReceived;
                    ((OBDPlus)ConnectedDevice).OBFCMReceived += c_OBFCMReceived;
                    // The -= before += above keeps exactly one subscription across repeated
                    // connect events, so each report is stored only once. Listening is switched on
                    // only after the device is connected.
                    ConnectedDevice.ListenerActive = true; //Let's listen to the commands...

                    ReportStatus(LanguageHandling.GetLocalization("OBD+ is connected"));


                    SetBackGroundColorOnStatusLabel(tssBluetooth, Color.Lime);
                    SetAddress(e.Device.DeviceAddress);

                }
                else
                {
                    // Any status other than Connected turns the Bluetooth label red.
                    SetBackGroundColorOnStatusLabel(tssBluetooth, Color.Red);
                    ReportStatus(LanguageHandling.GetLocalization("OBD+ is dissconnected for some reason"));
                }
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
                //Could not log into UI
            }
        }

        /// <summary>
        /// Event for connecting to an OBD device
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                string deviceaddress = dgwFoundDevices.SelectedRows[0].Cells["DeviceAddress"].Value.ToString();
                string connectiontype = dgwFoundDevices.SelectedRows[0].Cells["ConnectionType"].Value.ToString();

                // The address and type are saved and written to the file right away, so the next
                // start auto-connects to this device.
                m_dbHandler.setSetting("DeviceAddress", deviceaddress);
                m_dbHandler.setSetting("ConnectionType", connectiontype);

                tssOBDPlusAddress.Text = deviceaddress;
                tssOBDPlusAddress.BackColor = Color.White;

                m_dbHandler.SaveSettings(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/GardeVanFCM/Server.txt");
                // The previous device's handler is detached and its auto-connect stopped before
                // the new device is created, so only one device tries to connect at a time.
                if (ConnectedDevice != null)
                {
                    ConnectedDevice.DeviceConnectionChange -= OBDPlus_DeviceConnected;
                    ConnectedDevice.StopAutoConnect();
                }
                ConnectedDevice = GetDevice(deviceaddress, connectiontype, m_dbHandler.EncryptedCommunication);
                ConnectedDevice.DeviceConnectionChange += OBDPlus_DeviceConnected;
                // Listening stays off until OBDPlus_DeviceConnected receives Connected and turns
                // it on.
                ConnectedDevice.ListenerActive = false;
                ConnectedDevice.StartAutoConnect();
                btnSearch.Enabled = true;

                // Discovery is stopped after connecting; m_df is only set once btnSearch_Click has
                // run, and otherwise the catch below logs the error.
                m_df.DevicesDiscovered -= cDeviceDiscovered;
                m_df.StopSearching();
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            }
        }

        /// <summary>
        /// Parses lines of key/value text into settings; only the listed keys are stored and
        /// everything else is ignored. For example, the line "kid":"k1", loses its quotes, becoming
        /// kid:"k1" without quotes, then loses its trailing comma, giving key kid and value k1. It
        /// returns true unless an exception stops the loop.
        /// </summary>
        private bool LoadJWT(List<string> lstdata)
        {
            bool ret = false;

            try
            {
                foreach (string l in lstdata)
                {
                    // Every double quote in the line is removed, including any inside the value.
                    string line = l.Replace("\"", "");
                    line = line.TrimEnd(new char[] { ',' });
                    int colon = line.IndexOf(':');
                    // A line without a colon, such as a brace, holds no key.
                    if (colon < 0)
                    {
                        continue;
                    }
                    string key = line.Substring(0, colon);

                    switch (key)
                    {
                        case "kty":
                        case "typ":
                        case "kid":
                        case "alg":
                        case "n":
                        case "e":
                        case "d":
                        case "use":
                        case "MegaHertz":
                        case "SerialNumber":
                        case "Compression":
                            // The value is everything after the first colon, so a value that
                            // itself contains colons is kept whole.
                            m_dbHandler.setSetting(key, line.Substring(colon + 1));
                            break;
                        default:
                            break;
                    }
                }

                ret = true;
            }
            catch (Exception ex)
            {
                  Log.Instance.Error(ex.Message, "Form1");
            }

            return ret;
        }

        /// <summary>
        /// Reads all lines of the chosen file and stores the recognised keys. The settings stay in
        /// memory until the next SaveSettings call, which happens on connect, on a received report
        /// or on closing.
        /// </summary>
        private void btnReadJWTData_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> lstdata = new List<string>();

                using (OpenFileDialog myDialog = new OpenFileDialog())
                {
                    myDialog.Filter = "Database (*.txt)|*.txt";
                    myDialog.FilterIndex = 0;

                    if (myDialog.ShowDialog() == DialogResult.OK)
                    {
                        using (var reader = new StreamReader(myDialog.OpenFile(), Encoding.UTF8, true))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                lstdata.Add(line);
                            }
                            LoadJWT(lstdata);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            try
            {
                // Rebinds the report grid from the database, which also translates the column
                // headers again.
                SetDtDataSource(m_dbHandler.Reports, dgwReports);
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            }
        }


#region _encr_decr
        /// <summary>
        /// Encrypts UTF-8 text with Rijndael in CBC mode and PKCS7 padding, using a 32-byte key
        /// derived from the passphrase with PasswordDeriveBytes and no salt, and a fixed 16-byte
        /// IV. The ciphertext is returned as Base64. Decrypt uses the same derivation and IV, so
        /// the two round-trip.
        /// </summary>
        public static String Encrypt(String plainText, String passPhrase)
        {
            var IV = Encoding.UTF8.GetBytes("2B7E151628AED2A6");
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            var Key = new PasswordDeriveBytes(passPhrase, null).GetBytes(32);

            var cipher = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 };
            var encryptor = cipher.CreateEncryptor(Key, IV);

            var ms = new System.IO.MemoryStream();
            var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
            cs.Write(plainTextBytes, 0, plainTextBytes.Length);
            // FlushFinalBlock writes the last padded block, which ToArray needs to include. For
            // example, 20 bytes of plaintext become 32 bytes of ciphertext and 44 Base64
            // characters.
            cs.FlushFinalBlock();

            var cipherTextBytes = ms.ToArray();
            ms.Close();
            cs.Close();

            return Convert.ToBase64String(cipherTextBytes);
        }

        /// <summary>
        /// Reverses Encrypt. The buffer is sized to the ciphertext length, since removing the
        /// padding leaves the plaintext no longer than that, and only the count of bytes read is
        /// decoded as UTF-8.
        /// </summary>
        public static String Decrypt(String cipherText, String passPhrase)
        {
            var IV = Encoding.UTF8.GetBytes("2B7E151628AED2A6");
            var cipherTextBytes = Convert.FromBase64String(cipherText);

            var key = new PasswordDeriveBytes(passPhrase, null).GetBytes(32);

            var cipher = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 };
            var encryptor = cipher.CreateDecryptor(key, IV);

            var ms = new System.IO.MemoryStream(cipherTextBytes);
            var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Read);

            var plainTextBytes = new byte[cipherTextBytes.Length];
            var decryptedByteCount = cs.Read(plainTextBytes, 0, plainTextBytes.Length);

            ms.Close();
            cs.Close();

            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
        }

#endregion

        /// <summary>
        /// Reads a plain text file and writes its encrypted Base64 form into the output box, in the
        /// form that Decrypt, and so the DefaultData setting, accepts.
        /// </summary>
        private void btnWriteEncryptedJWTData_Click(object sender, EventArgs e)
        {
            string AuthDataInsecure = "";
            try
            {

                using (OpenFileDialog myDialog = new OpenFileDialog())
                {
                    myDialog.Filter = "Database (*.txt)|*.txt";
                    myDialog.FilterIndex = 0;
                    if (myDialog.ShowDialog() == DialogResult.OK)
                    {
                        using (StreamReader reader = new StreamReader(myDialog.OpenFile(), Encoding.UTF8, true))
                        {
                            AuthDataInsecure = reader.ReadToEnd();
                            txtOutput.AppendText(Encrypt(AuthDataInsecure, GetLosenord()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            }

        }


        /// <summary>
        /// Returns the passphrase shared by every Encrypt and Decrypt call in this file.
        /// </summary>
        internal static string GetLosenord()
        {
            return "PASSPHRASE_PLACEHOLDER";
        }


        /// <summary>
        /// Restores the window from the tray: normal size, visible, and shown in the taskbar again.
        /// </summary>
        private void tsmShowForm_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Normal;
            this.Visible = true;
            this.ShowInTaskbar = true;
        }

        private void tssCompanyLogo_DoubleClick(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// The configuration tab is shown only after the password dialog returns OK, and any other
        /// result hides it. The Contains check keeps repeated clicks from adding the tab twice.
        /// </summary>
        private void tssCompanyLogo_Click(object sender, EventArgs e)
        {
            frmPassword fp = new frmPassword();


            if(fp.ShowDialog() == DialogResult.OK)
            {
                if(tabControl1.Controls.Contains(tabConfiguration) == false)
                {
                    this.tabControl1.Controls.Add(this.tabConfiguration);
                }
            }
            else
            {
                tabControl1.Controls.Remove(tabConfiguration);
            }
        }
        #region ENCRYPTED_DATA
        /// <summary>
        /// Decrypts a chosen file and appends the text to the output box; any failure, including a
        /// bad file, only writes a console line.
        /// </summary>
        private void btnReadEncrypted_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog myDialog = new OpenFileDialog())
                {
                    myDialog.Filter = "Database (*.txt)|*.txt";
                    myDialog.FilterIndex = 0;

                    if (myDialog.ShowDialog() == DialogResult.OK)
                    {
                        using (StreamReader reader = new StreamReader(myDialog.OpenFile(), Encoding.UTF8, true))
                        {
                            string filedata = reader.ReadToEnd();                            
                            txtOutput.AppendText(Decrypt(filedata, GetLosenord()));
                        }
                    }
                }
            }
            catch
            {
                Console.WriteLine("Error, no file found");
            }
          
        }
        #endregion


        /// <summary>
        /// Stores the lines collected by the server dialog as settings through LoadJWT when the
        /// dialog returns OK.
        /// </summary>
        private void tsmReadData_Click(object sender, EventArgs e)
        {

            try
            {
                frmEnterServer fes = new frmEnterServer();

                if (fes.ShowDialog() == DialogResult.OK)
                {
                    LoadJWT(fes.strlist);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.Error(ex.Message, "Form1");
            }
        }

        /// <summary>
        /// The checkmark is toggled by hand and saved at once; the setting is read only in
        /// Form1_Load, so it applies from the next start.
        /// </summary>
        private void minimizeToTrayToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (minimizeToTrayToolStripMenuItem.Checked)
            {
                minimizeToTrayToolStripMenuItem.Checked = false;
            }
            else
            {
                minimizeToTrayToolStripMenuItem.Checked = true;
            }

            Properties.Settings.Default.MinimizeToTray = minimizeToTrayToolStripMenuItem.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Toggled and saved like the tray option; StartMinimized is likewise read only in
        /// Form1_Load.
        /// </summary>
        private void startMinimizedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (startMinimizedToolStripMenuItem.Checked)
            {
                startMinimizedToolStripMenuItem.Checked = false;
            }
            else
            {
                startMinimizedToolStripMenuItem.Checked = true;
            }
            Properties.Settings.Default.StartMinimized = startMinimizedToolStripMenuItem.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Saving on every change keeps the setting that c_OBFCMReceived reads in step with the
        /// checkbox.
        /// </summary>
        private void chkSendAutomatically_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.SendAutomatically = chkSendAutomatically.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Each time the window is minimized, the tray icon is shown with a 3000 ms balloon and the
        /// taskbar button is hidden; tsmShowForm_Click reverses this.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                nicOBFCM.Visible = true;
                nicOBFCM.ShowBalloonTip(3000);
                this.ShowInTaskbar = false;
            }
        }

        /// <summary>
        /// MultiSelect is off, so exactly one row is selected whenever anything is. Paired devices
        /// enable Unlink and Connect, and unpaired ones enable only Pair.
        /// </summary>
        private void dgwFoundDevices_SelectionChanged(object sender, EventArgs e)
        {
            if(dgwFoundDevices.SelectedRows.Count == 1)
            {
                if(bool.Parse(dgwFoundDevices.SelectedRows[0].Cells["Paired"].Value.ToString()) == true)
                {
                    btnUnLink.Enabled = true;
                    btnPair.Enabled = false;
                    btnConnect.Enabled = true;
                }
                else
                {
                    btnUnLink.Enabled = false;
                    btnPair.Enabled = true;
                    btnConnect.Enabled = false;
                }

            }
        }

        /// <summary>
        /// Applies the chosen language to the whole form and saves it, so Form1_Load selects it on
        /// the next start.
        /// </summary>
        private void cboLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            LanguageHandling.SetLocalization(cboLanguage.SelectedItem.ToString());
            implementLanguage(cboLanguage.SelectedItem.ToString());

            //Make sure we save the language
            Properties.Settings.Default.CurrentLanguage = cboLanguage.SelectedItem.ToString();
            Properties.Settings.Default.Save();            
        }
    }
}
