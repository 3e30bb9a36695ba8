/*
 * Holds the four values of an OBFCM 'g' record: SwitchCount from one raw byte, then HighValue,
 * LastValue and LowValue, each read as two bytes high byte first, so each ranges from 0 to 65535.
 */
namespace OBDCom
{
    public class LambdaIntegratorData
    {
        private double _LowValue;

        private double _HighValue;

        private double _LastValue;

        /// <summary>
        /// Set straight from the byte value, not from an ASCII digit, so it ranges from 0 to 255.
        /// </summary>
        private int _SwitchCount;

        public double LowValue
        {
            get
            {
                return _LowValue;
            }
            set
            {
                _LowValue = value;
            }
        }

        public double HighValue
        {
            get
            {
                return _HighValue;
            }
            set
            {
                _HighValue = value;
            }
        }

        public double LastValue
        {
            get
            {
                return _LastValue;
            }
            set
            {
                _LastValue = value;
            }
        }

        public int SwitchCount
        {
            get
            {
                return _SwitchCount;
            }
            set
            {
                _SwitchCount = value;
            }
        }
    }
}
