/*
 * Holds a three-value size. The parameterless constructor leaves Heigth, Width and Length at 0;
 * the other constructor takes them in that order and accepts any double, negatives included.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class DimensionContract
    {
        public DimensionContract()
        {
        }

        public DimensionContract(double heigth, double width, double length)
        {
            Heigth = heigth;
            Width = width;
            Length = length;
        }
        public double Heigth { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
    }
}
