// Stand-in for Independentsoft.Office (not served): a length with its unit, converted to EMUs for DrawingML.
namespace Independentsoft.Office
{
    public enum UnitType
    {
        Point,
        Pixel,
        Millimeter,
        Centimeter,
        Inch
    }

    public class Unit
    {
        public Unit()
        {
            Type = UnitType.Point;
        }

        public Unit(double value, UnitType type)
        {
            Value = value;
            Type = type;
        }

        public Unit(int value, UnitType type) : this((double)value, type)
        {
        }

        public UnitType Type { get; set; }

        public double Value { get; set; }

        /// <summary>English Metric Units (914400 a inch), the measure of DrawingML.</summary>
        internal long ToEmu()
        {
            switch (Type)
            {
                case UnitType.Pixel: return (long)System.Math.Round(Value * 9525);
                case UnitType.Millimeter: return (long)System.Math.Round(Value * 36000);
                case UnitType.Centimeter: return (long)System.Math.Round(Value * 360000);
                case UnitType.Inch: return (long)System.Math.Round(Value * 914400);
                default: return (long)System.Math.Round(Value * 12700);
            }
        }
    }
}
