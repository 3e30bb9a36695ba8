/*
 * Holds the data of one report as a header, a payload and a signature string, and turns the header
 * and payload into key-value dictionaries. The keys repeat the property names and every value is
 * text. Payload numbers are written with a dot as the decimal mark whatever the current culture
 * is. A separate extension walks a Windows Forms control tree, including tool strip items, to list
 * every nested component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace OBFCMReporter
{
    public class OBFCMData
    {
        private Header _header;
        private Payload _payload;
        private string _signature;

        public Header Header { get => _header; set => _header = value; }
        public Payload Payload { get => _payload; set => _payload = value; }
        public string Signature { get => _signature; set => _signature = value; }

        /// <summary>
        /// Starts with an empty header, a zeroed payload and an empty signature, so a new instance
        /// can be exported without null checks on its parts.
        /// </summary>
        public OBFCMData()
        {
            _header = new Header();
            _payload = new Payload();
            _signature = "";
        }
    }


    /// <summary>
    /// Header fields are plain strings. The constructor starts all three as empty strings, but the
    /// setters accept null, which then passes into both dictionaries.
    /// </summary>
    public class Header
    {
        private string _typ;
        private string _kid;
        private string _jku;

        public string typ { get => _typ; set => _typ = value; }
        public string kid { get => _kid; set => _kid = value; }
        public string jku { get => _jku; set => _jku = value; }

        /// <summary>
        /// Builds a new dictionary on each call, so changes to it do not reach the header; the keys
        /// are the exact property names.
        /// </summary>
        public IDictionary< string, object > GetHeaderAsDictionary()
        {
            return new Dictionary<string, object>()
            {
                {"typ", this.typ},
                {"kid", this.kid},
                {"jku", this.jku}
            };
        }

        /// <summary>
        /// Holds the same three keys and values as GetHeaderAsDictionary, typed as strings; a
        /// change to one should be mirrored in the other.
        /// </summary>
        public IDictionary<string, string> GetHeaderAsStringDictionary()
        {
            return new Dictionary<string, string>()
            {
                {"typ", this.typ},
                {"kid", this.kid},
                {"jku", this.jku}
            };
        }

        public Header()
        {
            _typ = "";
            _kid = "";
            _jku = "";

        }
    }

    public class Payload
    {
        /// <summary>
        /// The constructor never sets this, so it stays DateTime.MinValue until assigned and is
        /// then exported as 0001-01-01 00:00:00Z.
        /// </summary>
        private DateTime _obdReadoutTimestamp;
        private string _VehicleIdentificationNumber;
        private double _totalFuelConsumed;
        private double _totalDistanceTravelled;
        private double _totalFuelConsumedChargeDepleting;
        private double _totalFuelConsumedChargeIncreasing;
        private double _totalDistanceTravelledChargeDepletingWithEngineOn;
        private double _totalDistanceTravelledChargeDepletingWithEngineOff;
        private double _totalDistanceTravelledChargeIncreasing;
        private double _totalGridEnergyConsumed;

        public DateTime obdReadoutTimestamp { get => _obdReadoutTimestamp; set => _obdReadoutTimestamp = value; }
        public string VehicleIdentificationNumber { get => _VehicleIdentificationNumber; set => _VehicleIdentificationNumber = value; }
        public double totalFuelConsumed { get => _totalFuelConsumed; set => _totalFuelConsumed = value; }
        public double totalDistanceTravelled { get => _totalDistanceTravelled; set => _totalDistanceTravelled = value; }
        public double totalFuelConsumedChargeDepleting { get => _totalFuelConsumedChargeDepleting; set => _totalFuelConsumedChargeDepleting = value; }
        public double totalFuelConsumedChargeIncreasing { get => _totalFuelConsumedChargeIncreasing; set => _totalFuelConsumedChargeIncreasing = value; }
        public double totalDistanceTravelledChargeDepletingWithEngineOn { get => _totalDistanceTravelledChargeDepletingWithEngineOn; set => _totalDistanceTravelledChargeDepletingWithEngineOn = value; }
        public double totalDistanceTravelledChargeDepletingWithEngineOff { get => _totalDistanceTravelledChargeDepletingWithEngineOff; set => _totalDistanceTravelledChargeDepletingWithEngineOff = value; }
        public double totalDistanceTravelledChargeIncreasing { get => _totalDistanceTravelledChargeIncreasing; set => _totalDistanceTravelledChargeIncreasing = value; }
        public double totalGridEnergyConsumed { get => _totalGridEnergyConsumed; set => _totalGridEnergyConsumed = value; }

        /// <summary>
        /// Numbers go through current-culture ToString and then have commas turned into dots. For
        /// example, 12.5 under a German culture becomes "12,5" and then "12.5". Default formatting
        /// has no group separators, so a comma can only be the decimal mark. The "u" pattern writes
        /// the stored date and time with a trailing Z and does not convert to UTC.
        /// </summary>
        public IDictionary < string, object > GetPayloadAsDictionary()
        {
            return new Dictionary<string, object>()
            {
                {"obdReadoutTimestamp", obdReadoutTimestamp.ToString("u")},
                {"VehicleIdentificationNumber", VehicleIdentificationNumber},
                {"totalFuelConsumed", totalFuelConsumed.ToString().Replace(',', '.')},
                {"totalDistanceTravelled", totalDistanceTravelled.ToString().Replace(',', '.')},
                {"totalFuelConsumedChargeDepleting", totalFuelConsumedChargeDepleting.ToString().Replace(',', '.')},
                {"totalFuelConsumedChargeIncreasing", totalFuelConsumedChargeIncreasing.ToString().Replace(',', '.')},
                {"totalDistanceTravelledChargeDepletingWithEngineOn", totalDistanceTravelledChargeDepletingWithEngineOn.ToString().Replace(',', '.')},
                {"totalDistanceTravelledChargeDepletingWithEngineOff", totalDistanceTravelledChargeDepletingWithEngineOff.ToString().Replace(',', '.')},
                {"totalDistanceTravelledChargeIncreasing", totalDistanceTravelledChargeIncreasing.ToString().Replace(',', '.')},
                {"totalGridEnergyConsumed", totalGridEnergyConsumed.ToString().Replace(',', '.')}
            };
        }

        /// <summary>
        /// Holds the same entries as GetPayloadAsDictionary, with string values behind a read-only
        /// view; the two lists of keys and formats have to stay identical.
        /// </summary>
        public IReadOnlyDictionary<string, string> GetPayloadAsStringDictionary()
        {
            return new Dictionary<string, string>()
           {
                {"obdReadoutTimestamp", obdReadoutTimestamp.ToString("u")},
                {"VehicleIdentificationNumber", VehicleIdentificationNumber},
                {"totalFuelConsumed", totalFuelConsumed.ToString().Replace(',', '.')},
                {"totalDistanceTravelled", totalDistanceTravelled.ToString().Replace(',', '.')},
                {"totalFuelConsumedChargeDepleting", totalFuelConsumedChargeDepleting.ToString().Replace(',', '.')},
                {"totalFuelConsumedChargeIncreasing", totalFuelConsumedChargeIncreasing.ToString().Replace(',', '.')},
                {"totalDistanceTravelledChargeDepletingWithEngineOn", totalDistanceTravelledChargeDepletingWithEngineOn.ToString().Replace(',', '.')},
                {"totalDistanceTravelledChargeDepletingWithEngineOff", totalDistanceTravelledChargeDepletingWithEngineOff.ToString().Replace(',', '.')},
                {"totalDistanceTravelledChargeIncreasing", totalDistanceTravelledChargeIncreasing.ToString().Replace(',', '.')},
                {"totalGridEnergyConsumed", totalGridEnergyConsumed.ToString().Replace(',', '.')}
            };
        }

        /// <summary>
        /// Only the identification number is initialised here; every double starts at 0 and the
        /// timestamp at DateTime.MinValue.
        /// </summary>
        public Payload()
        {
            _VehicleIdentificationNumber = "";
        }
    }
    public static class ComponentExtensions
    {
        /// <summary>
        /// Small helper function to navigate a component tree.
        /// is used to for automatic Localization.
        /// </summary>
        /// <param name="component">The component to get the tree from.</param>
        /// <returns>an iteratble of all component as a tree.</returns>
        public static IEnumerable<System.ComponentModel.Component> GetAllComponents(this System.ComponentModel.Component component)
        {
            IEnumerable<System.ComponentModel.Component> controls;

            // ToolStrip is tested before Control because a ToolStrip is itself a Control, yet its
            // entries live in Items rather than Controls.
            if (component is ToolStrip toolStrip)
            {
                controls = toolStrip.Items.Cast<System.ComponentModel.Component>();
            }
            else if (component is Control control)
            {
                controls = control.Controls.Cast<System.ComponentModel.Component>();
            }
            else
            {
                // Anything else, including a ToolStripItem, is treated as a leaf, so entries
                // nested under a menu item are not reached.
                controls = Enumerable.Empty<System.ComponentModel.Component>();
            }

            return controls.Concat(controls.SelectMany(x => x.GetAllComponents()));
        }
    }
}
