using System;

namespace OBDCom
{
    public class Readiness
    {
        /// <summary>
        /// Wraps three raw readiness bytes; B holds supported bits in its low nibble and ready bits
        /// in its high nibble, C holds supported bits and D the matching ready bits.
        /// </summary>
        public class ReadinessData
        {
            /// <summary>
            /// A is never set by the constructor and stays 0.
            /// </summary>
            private Byte A;
            private Byte B;
            private Byte C;
            private Byte D;

            public Readiness MisFireMonitoring
            {
                // A ready bit of 1 means the test has not yet completed.
                get { return new Readiness((B & 1) > 0, (B & 0b00010000) > 0, "Misfire Monitoring"); }
            }
            public Readiness FuelSystemMonitoring
            {
                get { return new Readiness((B & 2) > 0, (B & 0b00100000) > 0, "Fuel System Monitoring"); }
            }
            public Readiness ComprehensiveComponentMonitoring
            {
                get { return new Readiness((B & 4) > 0, (B & 64) > 0, "Comprehensive Component Monitoring"); }
            }
            public Readiness CatalystMonitoring
            {
                get { return new Readiness((C & 1) > 0, (D & 1) > 0, "Catalyst Monitoring"); }
            }
            public Readiness HeatedCatalystMonitoring
            {
                get { return new Readiness((C & 2) > 0, (D & 2) > 0, "Heated Catalyst Monitoring"); }
            }
            public Readiness EvaporativeSystemMonitoring
            {
                get { return new Readiness((C & 4) > 0, (D & 4) > 0, "Evaporative System Monitoring"); }
            }
            public Readiness SecondaryAirSystemMonitoring
            {
                get { return new Readiness((C & 8) > 0, (D & 8) > 0, "Secondary Air System Monitoring"); }
            }
            public Readiness ACSystemRefrigerantMonitoring
            {
                get { return new Readiness((C & 16) > 0, (D & 16) > 0, "A/C System Refrigerant Monitoring"); }
            }
            public Readiness OxygenSensortMonitoring
            {
                get { return new Readiness((C & 32) > 0, (D & 32) > 0, "Oxygen Sensor Monitoring"); }
            }
            public Readiness OxygenSensorHeaterMonitoring
            {
                get { return new Readiness((C & 64) > 0, (D & 64) > 0, "Oxygen Sensor Heater Monitoring"); }
            }
            public Readiness EGRSystemMonitoring
            {
                get { return new Readiness((C & 128) > 0, (D & 128) > 0, "EGR System Monitoring"); }
            }

            public enum eReadinessStatus
            {
                NO_SUPPORTED = 0,
                NOT_ALLTESTS_COMPLETE = 1,
                ALL_TESTS_COMPLETE = 2,
            }

            public eReadinessStatus ReadinessStatus
            {
                get
                {
                    // B bits 0 to 2 and all of C mark the supported tests.
                    if (((B & 7) == 0) && ((C & 255) == 0))
                        return eReadinessStatus.NO_SUPPORTED;
                    // B & (B >> 4) pairs each supported bit with its ready bit; C & D does the
                    // same for the second group.
                    if (((B & (B >> 4)) > 0) || ((C & D) > 0))
                        return eReadinessStatus.NOT_ALLTESTS_COMPLETE;
                    return eReadinessStatus.ALL_TESTS_COMPLETE;
                }
            }

            public ReadinessData(byte Readiness1, byte Readiness2, byte Readiness3)
            {
                B = Readiness1;
                C = Readiness2;
                D = Readiness3;
            }

            /// <summary>
            /// Returns a binary represantation of supported tests. A string of 11 zeros or ones.
            /// </summary>
            public string SupportedToBinaryString()
            {
                // Three bits from B followed by eight from C; for example B=0x07, C=0x01 gives
                // "11100000001".
                return (Convert.ToString(B & 7, 2).PadLeft(3, '0') + Convert.ToString(C, 2).PadLeft(8, '0'));
            }

            /// <summary>
            /// Returns a binary represantation of ready tests. A string of 11 zeros or ones.
            /// </summary>
            public string ReadyToBinaryString()
            {
                // Uses B's high nibble, so B=0x10, D=0 gives "00100000000".
                return (Convert.ToString((B >> 4) & 7, 2).PadLeft(3, '0') + Convert.ToString(D, 2).PadLeft(8, '0'));
            }
        }

        private readonly bool _Supported;
        private readonly bool _Ready;

        /// <summary>
        /// Returns true if the defined test is supported by the vehicle
        /// </summary>
        public bool Supported
        {
            get { return _Supported; }
        }
        /// <summary>
        /// Returns the raw ready bit of the defined test, independent of whether the test is supported. A set bit means the test is not yet complete. To check if a test is succesfully completed, check the Complete value.
        /// </summary>
        private bool Ready
        {
            get { return _Ready; }
        }

        /// <summary>
        /// Returns true if the defined test is supported and succesfull completed
        /// </summary>
        public bool Complete
        {
            // A test is complete only when it is supported and its ready bit is clear.
            get { return Supported && !Ready; }
        }

        private readonly string _name;
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Constuctor fo the readiness object. Pass a bit per test. 
        /// </summary>
        /// <param name="supported">Bit for supported is ON</param>
        /// <param name="ready">Bit for ready and success is OFF</param>
        /// <param name="name">Name of the readiness test</param>
        public Readiness(bool supported, bool ready, string name)
        {
            _Supported = supported;
            _Ready = ready;
            _name = name;
        }

        public override string ToString()
        {
            string result = Name;
            if (Complete)
            {
                result += " complete.";
            }
            else if (!Supported)
            {
                result += ": not supported";
            }
            else
            {
                result += ": not complete";
            }
            return result;
        }

        /// <summary>
        /// Returns a string with a summary of the Readiness
        /// </summary>
        /// <param name="resultOnly">Returns a neutral string without any clue about the Readiness test name. Set this true, if you pass the returned string into a ToBinaryString method.</param>
        public string ToBinaryString(bool resultOnly = false)
        {
            // A complete test adds nothing, so with resultOnly an empty string means complete.
            string result = Name;
            if (resultOnly)
                result = "";
            if (Complete)
            {
                result += "";
            }
            else if (!Supported)
            {
                result += " not supported";
            }
            else
            {
                result += " not complete";
            }
            return result;
        }
    }

}
