/*
 * Persists a DiffWindow's position, size, window state and view toggles to DiffWindowPlacement.xml
 * under TaskOptions.StoreDirectory, and applies them back later. Save copies the window's values
 * into a new instance and serializes it; Load deserializes that file and writes each field back
 * onto the window. The two static methods share only the file path, so a field added here must be
 * set in Save and applied in Load to round-trip. Both return at once for a null window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using XlDiffLib.TaskSettings;

namespace XlDiffLib.Reporting {
    /// <summary>
    /// XmlSerializer writes only public members, so any new setting must be a public field or
    /// property of a serializable type.
    /// </summary>
    [Serializable]
    public class DiffWindowPlacement {
        public Point location;
        public Size size;
        public FormWindowState windowState;
        public bool walkByRows;
        public bool syncViews;
        public bool syncSelections;
        public Orientation splitOrientation;
        /// <summary>
        /// Starts true so an older file lacking this element still deserializes with the panel
        /// shown.
        /// </summary>
        public bool cellComparePanelVisible = true;

        public static void Save(DiffWindow diffWindow) {
            if (diffWindow == null) return;
            DiffWindowPlacement p = new DiffWindowPlacement();

            // RestoreBounds holds the normal-state bounds, so a maximized or minimized window
            // saves the size it returns to; a minimized one is saved as normal.
            p.location = diffWindow.RestoreBounds.Location;
            p.size = diffWindow.RestoreBounds.Size;
            p.windowState = diffWindow.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : diffWindow.WindowState;
            p.walkByRows = diffWindow.WalkByRows;
            p.syncViews = diffWindow.SynchronizeViews;
            p.syncSelections = diffWindow.SynchonizeSelections;
            p.splitOrientation = diffWindow.splitOrientation;
            p.cellComparePanelVisible = diffWindow.CellComparePanelVisible;

            XmlSerializer xml = new XmlSerializer(typeof(DiffWindowPlacement));
            // CreateDirectory does nothing when the folder already exists, so it only matters on
            // the first save.
            Directory.CreateDirectory(TaskOptions.StoreDirectory);
            // FileMode.Create truncates an existing file, so each save fully replaces the previous
            // placement.
            using (FileStream fileStream = new FileStream(TaskOptions.StoreDirectory + "\\" + "DiffWindowPlacement.xml", FileMode.Create)) {
                xml.Serialize(fileStream, p);
            }
        }

        public static void Load(DiffWindow diffWindow) {
            if (diffWindow == null) return;
            DiffWindowPlacement diffWP = null;
            try {
                XmlSerializer xml = new XmlSerializer(typeof(DiffWindowPlacement));
                // FileMode.Open throws when no file exists yet, and the window then keeps its
                // current values.
                using (FileStream fileStream = new FileStream(TaskOptions.StoreDirectory + "\\" + "DiffWindowPlacement.xml", FileMode.Open)) {
                    diffWP = (DiffWindowPlacement)xml.Deserialize(fileStream);
                }
                // Bounds are set before WindowState, so a maximized window gets its normal bounds
                // first; if an assignment throws, the fields already applied stay applied.
                diffWindow.Location = diffWP.location;
                diffWindow.Size = diffWP.size;
                diffWindow.WindowState = diffWP.windowState;
                diffWindow.WalkByRows = diffWP.walkByRows;
                diffWindow.SynchronizeViews = diffWP.syncViews;
                diffWindow.SynchonizeSelections = diffWP.syncSelections;
                diffWindow.splitOrientation = diffWP.splitOrientation;
                diffWindow.CellComparePanelVisible = diffWP.cellComparePanelVisible;
            } catch {
                // do nothing
                // there is no serialized diffWindowPlacement
                // or it's format not compatible with current version
            }
        }
    }
}
