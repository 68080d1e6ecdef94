// Stands in for the cursor feature of the ZedGraph build that the program was written against;
// everything else is handed on to the served ZedGraph package.
extern alias Real;

using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZedGraph {
    /// <summary>
    /// The package's graph control, plus the cursors of each pane: it draws the visible ones over
    /// the chart and lets the user drag them with the left mouse button.
    /// </summary>
    public class ZedGraphControl : Real::ZedGraph.ZedGraphControl {
        /// <summary>
        /// Distance in pixels from a cursor line within which a mouse press grabs it.
        /// </summary>
        private const int GRAB_DISTANCE = 4;

        /// <summary>
        /// Handles a change of a cursor's position made with the mouse.
        /// </summary>
        public delegate void CursorEditHandler(ZedGraphControl sender, GraphPane pane, CursorObj cursor);
        /// <summary>
        /// Handles a zoom or pan; the sender is this control type, so handlers may take it as such.
        /// </summary>
        public new delegate void ZoomEventHandler(ZedGraphControl sender, ZoomState oldState, ZoomState newState);

        /// <summary>
        /// Raised while a cursor is dragged, each time its position changes.
        /// </summary>
        public event CursorEditHandler CursorEdited;
        /// <summary>
        /// Raised when the package reports that the graph was zoomed or panned.
        /// </summary>
        public new event ZoomEventHandler ZoomEvent;

        private GraphPane m_DragPane;
        private CursorObj m_DragCursor;

        public ZedGraphControl() {
            base.ZoomEvent += (sender, oldState, newState) => ZoomEvent?.Invoke(this, oldState, newState);
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            foreach (GraphPane pane in MasterPane.PaneList) {
                RectangleF rect = pane.Chart.Rect;
                foreach (CursorObj cursor in pane.Cursors) {
                    if (cursor.Line.IsVisible) {
                        float x = ToPixel(pane, cursor);
                        using (Pen pen = cursor.Line.GetPen(pane, pane.CalcScaleFactor())) {
                            e.Graphics.DrawLine(pen, x, rect.Top, x, rect.Bottom);
                        }
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                m_DragCursor = FindCursor(e.Location, out m_DragPane);
            }
            // A grabbed cursor takes the press, so the package starts no zoom or pan with it.
            if (m_DragCursor == null) {
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            if (m_DragCursor == null) {
                try {
                    base.OnMouseMove(e);
                } catch (EntryPointNotFoundException) {
                    // The package draws the zoom box with a Windows GDI call that mono lacks; the zoom
                    // itself is done on mouse up, so only the box is lost.
                }
                if (FindCursor(e.Location, out _) != null) {
                    Cursor = Cursors.VSplit;
                }
                return;
            }
            RectangleF rect = m_DragPane.Chart.Rect;
            float x = Math.Max(rect.Left, Math.Min(rect.Right, e.X));
            double dLocation = m_DragCursor.CoordinateUnit == CoordType.ChartFraction
                ? (x - rect.Left) / rect.Width
                : m_DragPane.XAxis.Scale.ReverseTransform(x);
            if (dLocation != m_DragCursor.Location) {
                m_DragCursor.Location = dLocation;
                Invalidate();
                CursorEdited?.Invoke(this, m_DragPane, m_DragCursor);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            if (m_DragCursor == null) {
                base.OnMouseUp(e);
            } else {
                m_DragCursor = null;
                m_DragPane = null;
            }
        }

        /// <summary>
        /// Returns the first visible cursor whose line passes within GRAB_DISTANCE of the point, with its pane.
        /// </summary>
        private CursorObj FindCursor(Point pt, out GraphPane paneFound) {
            foreach (GraphPane pane in MasterPane.PaneList) {
                RectangleF rect = pane.Chart.Rect;
                if (pt.Y >= rect.Top && pt.Y <= rect.Bottom) {
                    foreach (CursorObj cursor in pane.Cursors) {
                        if (cursor.Line.IsVisible && Math.Abs(pt.X - ToPixel(pane, cursor)) <= GRAB_DISTANCE) {
                            paneFound = pane;
                            return cursor;
                        }
                    }
                }
            }
            paneFound = null;
            return null;
        }

        /// <summary>
        /// The x pixel of a cursor line, from the pane's chart rectangle and x scale of the last paint.
        /// </summary>
        private static float ToPixel(GraphPane pane, CursorObj cursor) {
            RectangleF rect = pane.Chart.Rect;
            return cursor.CoordinateUnit == CoordType.ChartFraction
                ? rect.Left + (float)cursor.Location * rect.Width
                : pane.XAxis.Scale.Transform(cursor.Location);
        }
    }
}
