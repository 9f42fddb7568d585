/*
 * A straight line through two points, kept as gradient and intercept; Y evaluates it and X inverts
 * it.
 */
namespace BrukerFolderReaderService
{
    public class LineSection
    {
        public LineSection(double x0, double y0, double x1, double y1)
        {
            // Needs x0 ≠ x1; the points (1,2) and (3,6) give gradient 2 and intercept 0.
            gradient = (y1 - y0)/(x1 - x0);
            intersect = y0 - gradient*x0;
        }

        public double Y(double x)
        {
            return gradient*x + intersect;
        }

        public double X(double y)
        {
            return (y - intersect)/gradient;
        }

        private readonly double gradient;
        private readonly double intersect;
    }
}
