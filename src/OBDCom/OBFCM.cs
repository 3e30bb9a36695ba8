/*
 * Parses a tagged byte reply into vehicle diagnostic and fuel-consumption values and turns them
 * back into text. The byte-list constructor skips three leading bytes and then walks the rest
 * record by record. Each record is a one-byte ASCII tag followed by a payload whose size the tag
 * fixes, and the matching case stores the decoded values and moves the index past them. Both
 * constructors create the code lists and the LambdaIntegratorData up front, so those properties
 * are not null even when no record fills them. ToString lists the public properties through
 * reflection, leaving out GetReadiness.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace OBDCom
{
    public class OBFCM
    {


        /// <summary>
        /// Built only from an 'h' record; it stays null when no such record arrives, and ToString
        /// leaves it out.
        /// </summary>
        private Readiness.ReadinessData _Readiness;

        private bool _MILOn;

        /// <summary>
        /// DTCCount and TemporaryDTCCount hold the decoded count digit, which also decides how many
        /// five-byte codes were read into DTCs and TempDTCs.
        /// </summary>
        private int _DTCCount;

        private int _TempDTCCount;

        private List<string> _DTCs;

        private List<string> _TempDTCs;

        private string _VIN;

        /// <summary>
        /// The totals below come only from the 'f' record; each is a four-byte big-endian value
        /// divided by 10 or by 100.
        /// </summary>
        private double _TotalDistanceTravelled;

        private double _TotalFuelConsumed;

        private double _TotalFuelConsumedInChargeDepletingOperation;

        private double _TotalFuelConsumedInDriverSelectableChargeIncreasingOperation;

        private double _TotalDistanceTravelledInChargeDepletingOperationWithEngineOff;

        private double _TotalDistanceTravelledInChargeDepletingOperationWithEngineOn;

        private double _TotalDistanceTravelledInDriverSelectableChargeIncreasingOperation;

        private double _TotalGridEnergyIntoBattery;

        private LambdaIntegratorData _LambdaIntegrator;

        public Readiness.ReadinessData GetReadiness
        {
            get
            {
                return _Readiness;
            }
            set
            {
                _Readiness = value;
            }
        }

        public bool MILOn
        {
            get
            {
                return _MILOn;
            }
            set
            {
                _MILOn = value;
            }
        }

        public int DTCCount
        {
            get
            {
                return _DTCCount;
            }
            set
            {
                _DTCCount = value;
            }
        }

        public int TemporaryDTCCount
        {
            get
            {
                return _TempDTCCount;
            }
            set
            {
                _TempDTCCount = value;
            }
        }

        public List<string> DTCs
        {
            get
            {
                return _DTCs;
            }
            set
            {
                _DTCs = value;
            }
        }

        public List<string> TempDTCs
        {
            get
            {
                return _TempDTCs;
            }
            set
            {
                _TempDTCs = value;
            }
        }

        public string VIN
        {
            get
            {
                return _VIN;
            }
            set
            {
                _VIN = value;
            }
        }

        public double TotalDistanceTravelled
        {
            get
            {
                return _TotalDistanceTravelled;
            }
            set
            {
                _TotalDistanceTravelled = value;
            }
        }

        public double TotalFuelConsumed
        {
            get
            {
                return _TotalFuelConsumed;
            }
            set
            {
                _TotalFuelConsumed = value;
            }
        }

        public double TotalFuelConsumedInChargeDepletingOperation
        {
            get
            {
                return _TotalFuelConsumedInChargeDepletingOperation;
            }
            set
            {
                _TotalFuelConsumedInChargeDepletingOperation = value;
            }
        }

        public double TotalFuelConsumedInDriverSelectableChargeIncreasingOperation
        {
            get
            {
                return _TotalFuelConsumedInDriverSelectableChargeIncreasingOperation;
            }
            set
            {
                _TotalFuelConsumedInDriverSelectableChargeIncreasingOperation = value;
            }
        }

        public double TotalDistanceTravelledInChargeDepletingOperationWithEngineOff
        {
            get
            {
                return _TotalDistanceTravelledInChargeDepletingOperationWithEngineOff;
            }
            set
            {
                _TotalDistanceTravelledInChargeDepletingOperationWithEngineOff = value;
            }
        }

        public double TotalDistanceTravelledInChargeDepletingOperationWithEngineOn
        {
            get
            {
                return _TotalDistanceTravelledInChargeDepletingOperationWithEngineOn;
            }
            set
            {
                _TotalDistanceTravelledInChargeDepletingOperationWithEngineOn = value;
            }
        }

        public double TotalDistanceTravelledInDriverSelectableChargeIncreasingOperation
        {
            get
            {
                return _TotalDistanceTravelledInDriverSelectableChargeIncreasingOperation;
            }
            set
            {
                _TotalDistanceTravelledInDriverSelectableChargeIncreasingOperation = value;
            }
        }

        public double TotalGridEnergyIntoBattery
        {
            get
            {
                return _TotalGridEnergyIntoBattery;
            }
            set
            {
                _TotalGridEnergyIntoBattery = value;
            }
        }

        public LambdaIntegratorData LambdaIntegrator
        {
            get
            {
                return _LambdaIntegrator;
            }
            set
            {
                _LambdaIntegrator = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OBFCM(List<byte> InData)
        {
            _DTCs = new List<string>();
            _TempDTCs = new List<string>();
            _LambdaIntegrator = new LambdaIntegratorData();
            // The first three bytes are never read, neither as tags nor as payload.
            int startOffset = 3;
            int i = startOffset;
            try
            {
                // The last two bytes are never read as tags, though a payload may run into them;
                // with 20 bytes, for example, a tag is read only at index 17 or below.
                while (i < InData.Count - 2)
                {
                    Console.WriteLine(InData[i] + "\n" + i);
                    // Reading the tag advances i, so each case starts with i on its first payload
                    // byte.
                    switch ((char)InData[i++])
                    {
                        case 'm':
                            // The flag byte is an ASCII digit; subtracting 48, the code of '0',
                            // turns '1' into 1. MILOn is only ever set to true here, so a '0'
                            // leaves it at its default of false.
                            if (InData[i] - 48 > 0)
                            {
                                MILOn = true;
                            }
                            i++;
                            break;

                        case 'r':
                            // The one-byte 'r' payload is skipped without being stored.
                            i++;
                            break;

                        case 'l':
                            // The count is one ASCII digit, so at most 9 codes follow: '2' (50)
                            // gives 2, and then two five-character codes such as P0301 are read. A
                            // byte below 48 gives a negative count, and the loop reads nothing.
                            DTCCount = (InData[i++] - 48);
                            for (int j = 0; j < DTCCount; j++)
                            {
                                // GetRange throws if fewer than five bytes remain; the catch below
                                // then ends parsing and keeps the codes read so far.
                                DTCs.Add(System.Text.Encoding.ASCII.GetString(InData.GetRange(i, 5).ToArray()));
                                i += 5;
                            }
                            break;

                        case 's':
                            // Same layout as 'l', filling the temporary code list.
                            TemporaryDTCCount = (InData[i++] - 48);
                            for (int j = 0; j < TemporaryDTCCount; j++)
                            {
                                TempDTCs.Add(System.Text.Encoding.ASCII.GetString(InData.GetRange(i, 5).ToArray()));
                                i += 5;
                            }
                            break;

                        case 'h':
                            // The three payload bytes become the B, C and D bytes of
                            // ReadinessData, in that order.
                            GetReadiness = new Readiness.ReadinessData(InData[i], InData[i + 1], InData[i + 2]);
                            i += 3;
                            break;

                        case 'g':
                            // This count is a raw byte, unlike the ASCII-digit counts of 'l' and
                            // 's'.
                            LambdaIntegrator.SwitchCount = InData[i++];
                            // Big-endian: the bytes 0x01 0x2C give 1 * 256 + 44 = 300.
                            LambdaIntegrator.HighValue = (InData[i] * 256 + InData[i + 1]);
                            i += 2;
                            LambdaIntegrator.LastValue = (InData[i] * 256 + InData[i + 1]);
                            i += 2;
                            LambdaIntegrator.LowValue = (InData[i] * 256 + InData[i + 1]);
                            i += 2;
                            break;

                        case 'f':
                            // The 'f' payload holds four sub-records. Each is a two-byte id, high
                            // byte first, and the id decides how many four-byte values follow it.
                            for (int j = 0; j < 4; j++)
                            {
                                FuelTypes fuelPid = (FuelTypes)(InData[i] * 256 + InData[i + 1]);
                                switch (fuelPid)
                                {
                                    case FuelTypes.WWH_OBD_VEHICLE_DISTANCE_FUEL:
                                        i += 2;
                                        // The leading 16777216.0 makes the sum a double, so a
                                        // first byte of 128 or more cannot overflow int. The bytes
                                        // 0x00 0x00 0x30 0x39 give 12345, stored as 1234.5.
                                        TotalDistanceTravelled = (InData[i] * 16777216.0 + InData[i + 1] * 65536 + InData[i + 2] * 256 + InData[i + 3]) / 10;
                                        i += 4;
                                        // Fuel totals are scaled by 100, so 12345 becomes 123.45.
                                        TotalFuelConsumed = (InData[i] * 16777216.0 + InData[i + 1] * 65536 + InData[i + 2] * 256 + InData[i + 3]) / 100;
                                        i += 4;
                                        break;

                                    case FuelTypes.WWH_OBD_HYBRID_VEHICLE_DISTANCE:
                                        i += 2;
                                        // Three distance totals of four bytes each follow this id,
                                        // each one divided by 10.
                                        TotalDistanceTravelledInChargeDepletingOperationWithEngineOff = (InData[i] * 16777216.0 + InData[i + 1] * 65536 + InData[i + 2] * 256 + InData[i + 3]) / 10;
                                        i += 4;
                                        TotalDistanceTravelledInChargeDepletingOperationWithEngineOn = (InData[i] * 16777216.0 + InData[i + 1] * 65536 + InData[i + 2] * 256 + InData[i + 3]) / 10;
                                        i += 4;
                                        TotalDistanceTravelledInDriverSelectableChargeIncreasingOperation = (InData[i] * 16777216.0 + InData[i + 1] * 65536 + InData[i + 2] * 256 + InData[i + 3]) / 10;
                                        i += 4;
                                        break;

                                    case FuelTypes.WWH_OBD_HYBRID_VEHICLE_FUEL:
                                        i += 2;
                                        // Two fuel totals follow this id, each divided by 100.
                                        TotalFuelConsumedInChargeDepletingOperation = (InData[i] * 16777216.0 + InData[i + 1] * 65536 + InData[i + 2] * 256 + InData[i + 3]) / 100;
                                        i += 4;
                                        TotalFuelConsumedInDriverSelectableChargeIncreasingOperation = (InData[i] * 16777216.0 + InData[i + 1] * 65536 + InData[i + 2] * 256 + InData[i + 3]) / 100;
                                        i += 4;
                                        break;

                                    case FuelTypes.WWH_OBD_HYBRID_GRID_DATA:
                                        i += 2;
                                        // A single four-byte value, divided by 10, follows this
                                        // id.
                                        TotalGridEnergyIntoBattery = (InData[i] * 16777216.0 + InData[i + 1] * 65536 + InData[i + 2] * 256 + InData[i + 3]) / 10;
                                        i += 4;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;

                        case 'v':
                            // The VIN is taken as exactly 17 ASCII bytes; no terminator is looked
                            // for.
                            VIN = System.Text.Encoding.ASCII.GetString(InData.GetRange(i, 17).ToArray());
                            i += 17;
                            break;

                        // Tags 'i', 'j', 'k', 't' and 'u' consume only the tag byte itself.
                        case 'i':
                            // yes nothing
                            break;

                        case 'j':
                            // yes nothing
                            break;

                        case 'k':
                            // yes nothing
                            break;

                        case 't':
                            // yes nothing
                            break;

                        case 'u':
                            // yes nothing
                            break;

                        // Any other byte is also consumed alone, so parsing moves on one byte at a
                        // time until a known tag turns up.
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop. Values parsed before the failing record stay set,
                // and the failure goes only to the log.
                Log.Instance.Info("An error occured during parsing of OBFCM data: " + ex.ToString());
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OBFCM()
        {
            // Same initial state as the parsing constructor but with nothing parsed, so
            // GetReadiness stays null.
            _DTCs = new List<string>();
            _TempDTCs = new List<string>();
            _LambdaIntegrator = new LambdaIntegratorData();
        }

        public override string ToString()
        {
            string result = "";
            // GetProperties returns properties in no guaranteed order, so code that reads this
            // output should not rely on the order of its lines.
            foreach (var prop in GetType().GetProperties())
            {
                if ("GetReadiness" != prop.Name)
                {
                    object value = prop.GetValue(this, null);
                    // Code lists print their codes, not the list's type name.
                    result = result + prop.Name + "=" + (value is List<string> codes ? string.Join(";", codes) : Convert.ToString(value)) + "\r\n";
                }
            }
            // LambdaIntegratorData has no ToString of its own, so Convert.ToString gives its type
            // name; removing that text leaves the line as "LambdaIntegrator=".
            result = result.Replace("OBDCom.LambdaIntegratorData", "");
            return result;
        }

        /// <summary>
        /// Ids of the 'f' sub-records, compared with the two id bytes read high first; the bytes
        /// 248 and 23 give 63511.
        /// </summary>
        private enum FuelTypes
        {
            WWH_OBD_VEHICLE_DISTANCE_FUEL = 63511,
            WWH_OBD_HYBRID_VEHICLE_DISTANCE = 63514,
            WWH_OBD_HYBRID_VEHICLE_FUEL = 63515,
            WWH_OBD_HYBRID_GRID_DATA = 63516,
        }
    }
}
