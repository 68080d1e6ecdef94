// Stands in for the cursor feature of the ZedGraph build that the program was written against;
// everything else is handed on to the served ZedGraph package.
using System.Drawing;

namespace ZedGraph {
    /// <summary>
    /// The direction of a cursor line.
    /// </summary>
    public enum CursorOrientation {
        /// <summary>
        /// A vertical line that marks a position along the x axis.
        /// </summary>
        Vertical
    }

    /// <summary>
    /// A cursor line across the chart of a <see cref="GraphPane"/>; the <see cref="ZedGraphControl"/>
    /// draws it while its <see cref="Line"/> is visible and lets the user drag it.
    /// </summary>
    public class CursorObj {
        /// <param name="dLocation">Position of the line, in <see cref="CoordinateUnit"/>.</param>
        /// <param name="orientation">Direction of the line; vertical, the only one, marks an x position.</param>
        public CursorObj(double dLocation, CursorOrientation orientation) {
            Location = dLocation;
        }

        /// <summary>
        /// Position of the line: a fraction of the chart width (0 left, 1 right) when
        /// <see cref="CoordinateUnit"/> is the axis fraction, otherwise a value on the x axis scale.
        /// </summary>
        public double Location { get; set; }

        /// <summary>
        /// The unit of <see cref="Location"/>.
        /// </summary>
        public CoordType CoordinateUnit { get; set; } = CoordType.AxisXYScale;

        /// <summary>
        /// The visibility, colour, width and style of the drawn line.
        /// </summary>
        public Line Line { get; } = new Line(Color.Black);
    }
}
