// Stands in for the cursor feature of the ZedGraph build that the program was written against;
// everything else is handed on to the served ZedGraph package.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZedGraph {
    /// <summary>
    /// Adds the cursor list of each pane and the axis fraction coordinate to the served package's types.
    /// </summary>
    public static class CursorExtensions {
        private static readonly ConditionalWeakTable<GraphPane, List<CursorObj>> s_PaneCursors = new ConditionalWeakTable<GraphPane, List<CursorObj>>();

        extension(GraphPane pane) {
            /// <summary>
            /// The cursors drawn over this pane's chart, kept for as long as the pane lives.
            /// </summary>
            public List<CursorObj> Cursors => s_PaneCursors.GetValue(pane, p => new List<CursorObj>());
        }

        extension(CoordType) {
            /// <summary>
            /// Fractions of the axis area, 0 to 1 across the chart rectangle; the package calls this ChartFraction.
            /// </summary>
            public static CoordType AxisFraction => CoordType.ChartFraction;
        }
    }
}
