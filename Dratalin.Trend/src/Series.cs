/*
 * Lists marker shapes and whether a series draws lines, symbols, or both.
 */
namespace Dratalin.Trend
{
    public enum Symbol
    {
        Circle,
        Square,
        Diamond,
        Triangle,
        InvertedTriangle,
        Custom
    }

    public enum PlotType
    {
        Line,
        Symbols,
        LineAndSymbols
    }
}
