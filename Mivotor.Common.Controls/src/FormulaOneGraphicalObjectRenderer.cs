using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using AxCM7RE;
using CM7RE;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// The Mivotor wrapper around the CM-7RE v7.x control or FormulaOne,
    /// A very flexible Sheet Renderer and Spreadsheet-like control
    /// for native Microsoft Excel 97, 2000 and XP spreadsheet documents
    /// </summary>
    internal class FormulaOneGraphicalObjectRenderer : IGraphicalObjectRenderer
    {
        private ISheet m_Sheet;
        private AxF1Book m_F1Book = null;

        /// <summary>
        /// Gets a reference to the AxF1Book object
        /// </summary>
        private AxF1Book F1Book
        {
            get { return m_F1Book; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sheet">ISheet</param>
        /// <param name="f1Book">Spreadsheet Owner</param>
        public FormulaOneGraphicalObjectRenderer(ISheet sheet, AxF1Book f1Book)
        {
            m_Sheet = sheet;
            m_F1Book = f1Book;
        }

        /// <summary>
        /// Raises ObjectMouseUpEvent event
        /// </summary>
        public void FireObjectMouseUpEvent(string objName)
        {
            // A null or empty name raises nothing, so GetObjectSize is never called with it.
            if (String.IsNullOrEmpty(objName))
            {
                return;
            }

            OnObjectMouseUp(new ObjectResizedEventArgs(objName, GetObjectSize(objName)));
        }

        /// <summary>
        /// Raises ObjectClickEvent event
        /// </summary>
        public void FireObjectClickEvent(string objName)
        {
            OnObjectClicked(new ObjectClickEventArgs(objName));
        }

        /// <summary>
        /// Raises ObjectDoubleClickEvent event
        /// </summary>
        public void FireObjectDoubleClickEvent(string objName)
        {
            OnObjectDoubleClicked(new ObjectClickEventArgs(objName));
        }

        /// <summary>
        /// Determines whether an object is already selected or not, using the GetObjectFocus
        /// function of the SpeadSheet control
        /// </summary>
        /// <param name="objId">Object Id</param>
        /// <returns>true if the object is already selected, othewise false</returns>
        private bool IsObjectSelected(int objId)
        {
            // Only the first entry of the selection is checked.
            if (F1Book.ObjGetSelectionCount() > 0)
            {
                int id = -1;
                F1Book.ObjGetSelection((short)0, ref id);
                if (id == objId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Selects an object temporarily (does not fire selection changed event)
        /// </summary>
        /// <param name="objName">Object Name</param>
        /// <returns>the names of the originally selected objects</returns>
        private IEnumerable<int> SelectObjectTemporarily(string objName)
        {
            IList<int> selectedObjects = new List<int>();
            short count = F1Book.ObjGetSelectionCount();
            int objectId = 0;
            for (short i = 0; i < count; i++)
            {
                F1Book.ObjGetSelection(i, ref objectId);
                selectedObjects.Add(objectId);
            }

            int id = F1Book.ObjNameToID(objName);
            // IsObjectSelected(int) checks only the first selected entry. Setting the selection
            // again when the object is already first is skipped, and ObjSetSelection replaces any
            // multi-selection.
            if (!IsObjectSelected(id))
            {
                F1Book.ObjSetSelection(id);
            }

            return selectedObjects;
        }

        /// <summary>
        /// Selects formerly selected Objects
        /// </summary>
        /// <param name="objectsToSelect">objects to select</param>
        private void SelectObjects(IEnumerable<int> objectsToSelect)
        {
            int i = 0;
            foreach(int objId in objectsToSelect)
            {
                if (i == 0)
                {
                    F1Book.ObjSetSelection(objId);
                }
                else
                {
                    F1Book.ObjAddSelection(objId);
                }

                i++;
            }
        }

        /// <summary>
        /// Creates Rectangle for Object
        /// </summary>
        /// <param name="cellRange">
        /// The area in the worksheet for the object
        /// </param>
        /// <returns>
        /// Rectangle
        /// </returns>
        private RectangleF CreateObjectRectangle(GraphicalObjectCellRange cellRange)
        {
            // GraphicalObjectCellRange holds edges, not a size. For example, Left 1, Top 2, Right
            // 4, Bottom 6 gives a rectangle at (1, 2) that is 3 wide and 4 high, so rect.Right and
            // rect.Bottom give back 4 and 6.
            float left = (float)cellRange.Left;
            float top = (float)cellRange.Top;
            float width;
            float height = (float)cellRange.Bottom;

            width = (float)cellRange.Right;

            return new RectangleF(left, top, width - left, height - top);
        }

        /// <summary>
        /// Gets the ISheet that this F1Book belongs to
        /// </summary>
        public ISheet Sheet
        {
            get
            {
                return m_Sheet;
            }
        }

        #region IGraphicalObjectRenderer Members

        public Mode Mode { get; set; }

        /// <summary>
        /// Creates a placeholder picture in the given area of the worksheet.  The returned name
        /// is used in future access of the picture.
        /// </summary>
        /// <param name="cellRange">The area in the worksheet for the picture</param>
        /// <returns>Picture object name</returns>
        public string CreatePicture(GraphicalObjectCellRange cellRange)
        {
            // A 1x1 placeholder bitmap, so the picture object exists before the real image is set
            // with UpdatePicture.
            Metafile mf = GraphicsHelper.ConvertToMetafile(new Bitmap(1, 1));

            // Convert the Metafile to HENHMETAFILE for compatibility reasons
#pragma warning disable 642
            IntPtr henhmetafile = mf.GetHenhmetafile();
#pragma warning restore 642

            RectangleF rect = CreateObjectRectangle(cellRange);
            int objectId = F1Book.ObjCreatePicture(rect.Left, rect.Top, rect.Right, rect.Bottom,
                                                      (Int32)henhmetafile, (Int16)8,
                                                      1, 1);
            F1Book.set_ObjName(objectId, Guid.NewGuid().ToString());
            // Only after set_ObjName is the name read back and registered. The pasted-object
            // search depends on this registry entry to skip objects created here.
            m_RegisteredObjects.Add(objectId, F1Book.get_ObjName(objectId));

            return F1Book.get_ObjName(objectId);
        }

        /// <summary>
        /// Updates an existing Picture in this Sheet
        /// </summary>
        /// <param name="objName">Picture Name</param>
        /// <param name="image">New Image to Set</param>
        public void UpdatePicture(string objName, Image image)
        {
            int objectId = F1Book.ObjNameToID(objName);

            // Copying the image into a Bitmap gives a size for ObjSetPicture and lets the source
            // image stay owned by the caller.
            using (Bitmap bitmap = new Bitmap(image))
            {
                Metafile metafile = GraphicsHelper.ConvertToMetafile(bitmap);
                IntPtr hEnhMetafile = metafile.GetHenhmetafile();
#pragma warning disable 642
                F1Book.ObjSetPicture(objectId, (Int32)hEnhMetafile,
                                        (Int16)8,
                                        bitmap.Width, bitmap.Height);
#pragma warning restore 642
            }
        }

        public void UpdatePicture(string objName, Metafile metafile, int width, int height, bool useWmf)
        {
            int objectId = F1Book.ObjNameToID(objName);
            if (useWmf)
            {
                var hMetafile = GraphicsHelper.ConvertToWmf(metafile);
#pragma warning disable 642
                F1Book.ObjSetPicture(objectId, (Int32)hMetafile,
                                     (Int16)8,
                                     width, height);
#pragma warning restore 642
            }
            else
            {
                // A clone is used because GetHenhmetafile leaves a Metafile unusable for further
                // drawing, so the caller's metafile stays intact.
                IntPtr hEnhMetafile = (metafile.Clone() as Metafile).GetHenhmetafile();
#pragma warning disable 642
                F1Book.ObjSetPicture(objectId, (Int32)hEnhMetafile,
                                     (Int16)8,
                                     width, height);
#pragma warning restore 642
            }
        }

        public void UpdatePictureIsotropic(string objName, Metafile metafile, int width, int height)
        {
            int objectId = F1Book.ObjNameToID(objName);
            // A clone is used, as in UpdatePicture, so the caller's metafile stays usable. The
            // only difference from UpdatePicture is the picture-type value 7 instead of 8.
            IntPtr hEnhMetafile = (metafile.Clone() as Metafile).GetHenhmetafile();
#pragma warning disable 642
            F1Book.ObjSetPicture(objectId, (Int32)hEnhMetafile,
                                    (Int16)7,
                                    width, height);
#pragma warning restore 642
        }

        /// <summary>
        /// Add a shape to the worksheet
        /// </summary>
        /// <param name="shapeType">Shape Type to Add</param>
        /// <param name="cellRange">
        /// The area in the worksheet for the object
        /// </param>
        /// <returns>Shape Name</returns>
        public string AddShape(ShapeType shapeType, GraphicalObjectCellRange cellRange)
        {
            F1ObjTypeConstants type;

            if (shapeType == ShapeType.Rectangle)
            {
                type = F1ObjTypeConstants.F1ObjTypeRectangle;
            }
            else if (shapeType == ShapeType.Oval)
            {
                type = F1ObjTypeConstants.F1ObjTypeEllipse;
            }
            else
            {
                // Any ShapeType other than Rectangle or Oval becomes a line.
                type = F1ObjTypeConstants.F1ObjTypeLine;
            }

            RectangleF rect = CreateObjectRectangle(cellRange);
            int objectId = F1Book.ObjCreate(type, rect.Left, rect.Top, rect.Right, rect.Bottom);

            F1Book.set_ObjName(objectId, Guid.NewGuid().ToString());
            m_RegisteredObjects.Add(objectId, F1Book.get_ObjName(objectId));
            // The new shape is left selected, so formatting and z-order calls that act on the
            // selection affect it.
            F1Book.ObjSetSelection(objectId);

            return F1Book.get_ObjName(objectId);
        }

        /// <summary>
        /// Add chart to worksheet (already bound)
        /// </summary>
        /// <param name="cellRange">
        /// The area in the worksheet for the object
        /// </param>
        /// <returns>Chart Name</returns>
        public string AddChart(GraphicalObjectCellRange cellRange)
        {
            RectangleF rect = CreateObjectRectangle(cellRange);
            int objectId = F1Book.ObjCreate(F1ObjTypeConstants.F1ObjTypeChart, rect.Left, rect.Top, rect.Right, rect.Bottom);

            return F1Book.get_ObjName(objectId);
        }

        Dictionary<int, string> m_RegisteredObjects = new Dictionary<int, string>();

        /// <summary>
        /// Registers object after a paste operation by acquiring the previous object ID (ObjFirstID) and
        /// checking the list of registered objects.  If this object is not in the list, it is the pasted
        /// object.
        /// </summary>
        /// <param name="pastedObject">Name of the object being pasted</param>
        /// <returns>The regsitered name for the object.  This may not equal the pasted object name, but
        /// is guaranteed to be unique and not stepped-on by the Spreadsheet for other objects being registered.</returns>
        public string RegisterObjectAfterPasteOperation(string pastedObject)
        {
            // We need to iterate in REVERSED order, because CM7 says when you do
            // a paste operation that::
            // 
            // The ObjFirstID() method then returns the ID of the first object in the
            // list that was pasted
            // 
            // There is no doc on the actual order of the list - so let's get the list
            // in the order given by the RE engine and then enumerate it in the reverse order

            // get the full list of objects
            IList<int> allObjectIDs = new List<int>();
            try
            {
                // This builds the whole list first and walks it afterwards. ObjFirstID and
                // ObjNextID enumerate in the engine's own order, and the pasted object is searched
                // from the end of that list.
                int i = F1Book.ObjFirstID();
                // A zero ID ends the walk. A book with no objects throws instead, and the catch
                // below then leaves the list empty.
                while (i != 0)
                {
                    allObjectIDs.Add(i);
                    i = F1Book.ObjNextID(i);
                }
            }
            catch
            {
                //Empty catch-block. If there are not any objects in the book, a 
                //loop iteration to add object IDs will fail with an exception.
            }

            // iterate in the reversed order over the objects			
            for (int ii = allObjectIDs.Count - 1; ii >= 0; ii--)
            {
                int i = allObjectIDs[ii];

                // we need to check if this object is *NOT* in the list
                // if it is - we should move on
                // 
                // if it is not - then we can say:
                // either this object was pasted - or it is another object
                // for example - an object at another workbook tab that was resized
                //               (and thus - was registered before, at re-size time

                if (m_RegisteredObjects.ContainsKey(i))
                {
                    continue;
                }

                // if the name of the object is the same is pastedObject -
                // then this is the ID we need
                string currentObjectName = F1Book.get_ObjName(i);

                if (currentObjectName.Equals(pastedObject))
                {
                    // The pasted object gets a new GUID name, so the name returned can differ from
                    // pastedObject. This keeps it from clashing with the source object, which
                    // still carries the same name.
                    string registeredObjectName = Guid.NewGuid().ToString();
                    F1Book.set_ObjName(i, registeredObjectName);
                    m_RegisteredObjects.Add(i, registeredObjectName);

                    return registeredObjectName;
                }
            }

            // Null means that no unregistered object carries the pasted name.
            return null;
        }


        /// <summary>
        /// Adds a marker of the given type and color to an object, or removes its marker.
        /// </summary>
        /// <param name="objName">Name of an object already registered in the sheet</param>
        public void SetMarkers(string objName, SpreadsheetControl.MarkerType markerType, Color color)
        {
            if (markerType == SpreadsheetControl.MarkerType.None)
            {
                F1Book.RemoveObjMarker(objName);
            }
            else
            {
                F1Book.AddObjMarker(objName, (int)markerType, GraphicsHelper.ConvertToF1Color(color));
            }
        }

        /// <summary>
        /// Brings currently selected object to the front
        /// </summary>
        public void BringObjectToFront()
        {
            F1Book.ObjBringToFront();
        }

        /// <summary>
        /// Sends currently selected object to the back
        /// </summary>
        public void SendObjectToBack()
        {
            F1Book.ObjSendToBack();
        }

        /// <summary>
        /// Remove the object with given name
        /// </summary>
        /// <param name="objName">Full name of the object to be removed</param>
        /// <param name="fireObjectRemovedEvent">Whether to raise the ObjectRemoved event</param>
        public void RemoveObject(string objName, bool fireObjectRemovedEvent)
        {
            // Protection is turned off so that EditClear can delete objects on a protected sheet.
            // The finally block always puts the previous value back.
            bool protectStatus = F1Book.EnableProtection;
            F1Book.EnableProtection = false;

            try
            {
                int id = F1Book.ObjNameToID(objName);
                F1Book.ObjSetSelection(id);
                // EditClear with F1ClearObjects removes whatever is selected, which is why the
                // target is selected alone first.
                F1Book.EditClear(F1ClearTypeConstants.F1ClearObjects);

                m_RegisteredObjects.Remove(id);

                if (fireObjectRemovedEvent)
                {
                    IList<string> objectRemovedList = new List<string>();
                    objectRemovedList.Add(objName);
                    OnObjectRemoved(new ObjectRemovedEventArgs(objectRemovedList));
                }
            }
            catch
            {
            }
            finally
            {
                F1Book.EnableProtection = protectStatus;
            }
        }

        /// <summary>
        /// Remove selected objects
        /// </summary>
        public void RemoveSelectedObjects()
        {
            IList<string> objectRemovedList = new List<string>();
            IList<int> objectIds = new List<int>();
            int objectId = 0;

            // The count is read again on every pass, so a selection that changes during the loop
            // changes how many entries are read.
            for (short i = 0; i < F1Book.ObjGetSelectionCount(); i++)
            {
                F1Book.ObjGetSelection(i, ref objectId);
                string objectName = F1Book.get_ObjName(objectId);

                // Objects without a name are left out of both the event and the re-selection list.
                // If the selection survives the event, EditClear still removes them.
                if (!String.IsNullOrEmpty(objectName))
                {
                    objectRemovedList.Add(objectName);
                    m_RegisteredObjects.Remove(objectId);
                    objectIds.Add(objectId);
                }
            }

            // The event is raised before the objects are deleted, so handlers can still look them
            // up by name.
            OnObjectRemoved(new ObjectRemovedEventArgs(objectRemovedList));

            // If the selection was cleared while raising the event, reselect the objects before removing them
            if (F1Book.ObjGetSelectionCount() == 0)
            {
                foreach (int id in objectIds)
                {
                    F1Book.ObjAddSelection(id);
                }
            }

            F1Book.EditClear(F1ClearTypeConstants.F1ClearObjects);
        }

        public void SetObjectOutline(string objName, LineFormat outline)
        {
            if (String.IsNullOrEmpty(objName))
            {
                return;
            }

            IEnumerable<int> formerlySelectedObjects = SelectObjectTemporarily(objName);

            F1Book.LineColor = outline.Color;
            // Color.Empty means no outline. Style 0xFF is the value that GetObjectOutline reads
            // back as Color.Empty.
            if (outline.Color == Color.Empty)
            {
                F1Book.SetLineStyle((short)0xFF, 0, 0);
            }
            else
            {
                // Solid is mapped to F1LineStyleNone, and GetObjectOutline turns any style other
                // than Dash or Dot back into Solid.
                if (outline.LineStyle == LineStyle.Solid)
                {
                    F1Book.LineStyle = (short)F1LineStyleConstants.F1LineStyleNone;
                }
                if (outline.LineStyle == LineStyle.Dashed)
                {
                    F1Book.LineStyle = (short)F1LineStyleConstants.F1LineStyleDash;
                }
                if (outline.LineStyle == LineStyle.Dotted)
                {
                    F1Book.LineStyle = (short)F1LineStyleConstants.F1LineStyleDot;
                }
                // A negative weight keeps the current weight. Fractional weights are cut to a
                // whole number.
                if (outline.LineWeight >= 0.0)
                {
                    F1Book.LineWeight = (short)outline.LineWeight;
                }
            }

            SelectObjects(formerlySelectedObjects);
        }

        public void SetObjectFill(string objName, FillFormat fillFormat)
        {
            if (String.IsNullOrEmpty(objName))
            {
                return;
            }

            IEnumerable<int> formerlySelectedObjects = SelectObjectTemporarily(objName);

            // Empty fill, empty pattern colour and PatternStyle.None clear the pattern. In that
            // case the colours are not written.
            if ((fillFormat.FillColor == Color.Empty) && (fillFormat.PatternColor == Color.Empty) &&
                (fillFormat.PatternStyle == PatternStyle.None))
            {
                F1Book.SetPattern((short)F1InteriorPatternConstants.F1InteriorPatternNone, 0, 0);
            }
            else
            {
                if (fillFormat.PatternStyle == PatternStyle.None)
                {
                    F1Book.SetPattern((short)F1InteriorPatternConstants.F1InteriorPatternNone, 0, 0);
                }
                if (fillFormat.PatternStyle == PatternStyle.Solid)
                {
                    F1Book.ObjPatternStyle = (short)F1InteriorPatternConstants.F1InteriorPatternSolid;
                }
                if (fillFormat.PatternStyle == PatternStyle.Grid)
                {
                    F1Book.ObjPatternStyle = (short)F1InteriorPatternConstants.F1InteriorPatternGrid;
                }
                if (fillFormat.PatternStyle == PatternStyle.LightUp)
                {
                    F1Book.ObjPatternStyle = (short)F1InteriorPatternConstants.F1InteriorPatternLightUp;
                }
                if (fillFormat.PatternStyle == PatternStyle.LightDown)
                {
                    F1Book.ObjPatternStyle =
                        (short)F1InteriorPatternConstants.F1InteriorPatternLightDown;
                }
                if (fillFormat.PatternStyle == PatternStyle.Up)
                {
                    F1Book.ObjPatternStyle = (short)F1InteriorPatternConstants.F1InteriorPatternUp;
                }
                if (fillFormat.PatternStyle == PatternStyle.Down)
                {
                    F1Book.ObjPatternStyle = (short)F1InteriorPatternConstants.F1InteriorPatternDown;
                }
                if (fillFormat.PatternStyle == PatternStyle.Checker)
                {
                    F1Book.ObjPatternStyle = (short)F1InteriorPatternConstants.F1InteriorPatternChecker;
                }
                if (fillFormat.PatternStyle == PatternStyle.DarkHorizontal)
                {
                    F1Book.ObjPatternStyle =
                        (short)F1InteriorPatternConstants.F1InteriorPatternDarkHorizontal;
                }
                if (fillFormat.PatternStyle == PatternStyle.DarkVertical)
                {
                    F1Book.ObjPatternStyle =
                        (short)F1InteriorPatternConstants.F1InteriorPatternDarkVertical;
                }
                if (fillFormat.PatternStyle == PatternStyle.LightHorizontal)
                {
                    F1Book.ObjPatternStyle =
                        (short)F1InteriorPatternConstants.F1InteriorPatternLightHorizontal;
                }
                if (fillFormat.PatternStyle == PatternStyle.LightVertical)
                {
                    F1Book.ObjPatternStyle =
                        (short)F1InteriorPatternConstants.F1InteriorPatternLightVertical;
                }
                if (fillFormat.PatternStyle == PatternStyle.Percent8)
                {
                    F1Book.ObjPatternStyle = (short)F1InteriorPatternConstants.F1InteriorPatternPerc8;
                }
                if (fillFormat.PatternStyle == PatternStyle.Percent16)
                {
                    F1Book.ObjPatternStyle = (short)F1InteriorPatternConstants.F1InteriorPatternPerc16;
                }
                if (fillFormat.PatternStyle == PatternStyle.Percent25)
                {
                    F1Book.ObjPatternStyle = (short)F1InteriorPatternConstants.F1InteriorPatternPerc25;
                }
                if (fillFormat.PatternStyle == PatternStyle.Percent50)
                {
                    F1Book.ObjPatternStyle = (short)F1InteriorPatternConstants.F1InteriorPatternPerc50;
                }
                if (fillFormat.PatternStyle == PatternStyle.Percent70)
                {
                    F1Book.ObjPatternStyle = (short)F1InteriorPatternConstants.F1InteriorPatternPerc70;
                }
                if (fillFormat.PatternStyle == PatternStyle.Percent75)
                {
                    F1Book.ObjPatternStyle = (short)F1InteriorPatternConstants.F1InteriorPatternPerc75;
                }
                if (fillFormat.PatternStyle == PatternStyle.Percent80)
                {
                    F1Book.ObjPatternStyle = (short)F1InteriorPatternConstants.F1InteriorPatternPerc80;
                }

                // The colours are written after the style for every non-empty format, including
                // PatternStyle.None.
                F1Book.ObjPatternFG = fillFormat.FillColor;
                F1Book.ObjPatternBG = fillFormat.PatternColor;
            }

            SelectObjects(formerlySelectedObjects);
        }

        public LineFormat GetObjectOutline(string objName)
        {
            LineFormat lineFormat = null;

            if (String.IsNullOrEmpty(objName))
            {
                return null;
            }

            IEnumerable<int> formerlySelectedObjects = SelectObjectTemporarily(objName);

            // If the name did not resolve to a selectable object, no format is read and null is
            // returned.
            if (F1Book.ObjGetSelectionCount() > 0)
            {
                LineStyle lineStyle = LineStyle.Solid;
                if (F1Book.LineStyle == (short)F1LineStyleConstants.F1LineStyleDash)
                {
                    lineStyle = LineStyle.Dashed;
                }
                if (F1Book.LineStyle == (short)F1LineStyleConstants.F1LineStyleDot)
                {
                    lineStyle = LineStyle.Dotted;
                }

                // Style 0xFF is how SetObjectOutline stores "no outline", so it is reported as
                // Color.Empty.
                Color lineColor = (F1Book.LineStyle == 0xFF) ? Color.Empty : F1Book.LineColor;
                lineFormat = new LineFormat(lineColor, lineStyle, (double)F1Book.LineWeight);
            }

            SelectObjects(formerlySelectedObjects);

            return lineFormat;
        }

        public FillFormat GetObjectFill(string objName)
        {
            FillFormat fillFormat = null;

            if (String.IsNullOrEmpty(objName))
            {
                return null;
            }

            IEnumerable<int> formerlySelectedObjects = SelectObjectTemporarily(objName);

            if (F1Book.ObjGetSelectionCount() > 0)
            {
                Color fillColor = F1Book.ObjPatternFG;
                Color patternColor = F1Book.ObjPatternBG;
                PatternStyle patternStyle;
                int width, height;
                short fPattern;

                F1Book.GetPattern(out fPattern, out width, out height);

                patternStyle = PatternStyle.None;
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternSolid)
                {
                    patternStyle = PatternStyle.Solid;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternGrid)
                {
                    patternStyle = PatternStyle.Grid;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternLightUp)
                {
                    patternStyle = PatternStyle.LightUp;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternLightDown)
                {
                    patternStyle = PatternStyle.LightDown;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternUp)
                {
                    patternStyle = PatternStyle.Up;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternDown)
                {
                    patternStyle = PatternStyle.Down;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternChecker)
                {
                    patternStyle = PatternStyle.Checker;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternDarkHorizontal)
                {
                    patternStyle = PatternStyle.DarkHorizontal;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternDarkVertical)
                {
                    patternStyle = PatternStyle.DarkVertical;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternLightHorizontal)
                {
                    patternStyle = PatternStyle.LightHorizontal;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternLightVertical)
                {
                    patternStyle = PatternStyle.LightVertical;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternPerc8)
                {
                    patternStyle = PatternStyle.Percent8;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternPerc16)
                {
                    patternStyle = PatternStyle.Percent16;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternPerc25)
                {
                    patternStyle = PatternStyle.Percent25;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternPerc50)
                {
                    patternStyle = PatternStyle.Percent50;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternPerc70)
                {
                    patternStyle = PatternStyle.Percent70;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternPerc75)
                {
                    patternStyle = PatternStyle.Percent75;
                }
                if (fPattern == (short)F1InteriorPatternConstants.F1InteriorPatternPerc80)
                {
                    patternStyle = PatternStyle.Percent80;
                }
                // With no pattern the fill colour is reported as Color.Empty, matching the
                // clear-all branch of SetObjectFill.
                if (patternStyle == PatternStyle.None)
                {
                    fillColor = Color.Empty;
                }

                fillFormat = new FillFormat(fillColor, patternStyle, patternColor);
            }

            SelectObjects(formerlySelectedObjects);

            return fillFormat;
        }

        /// <summary>
        /// Select the object identified by objName
        /// </summary>
        /// <param name="objName">Object Name</param>
        /// <param name="selectionType">Selection Type</param>
        public void SelectObject(string objName, SelectionType selectionType)
        {
            if (String.IsNullOrEmpty(objName))
            {
                return;
            }

            int objId = F1Book.ObjNameToID(objName);

            if (selectionType == SelectionType.Exclusive)
            {
                F1Book.ObjSetSelection(objId);
            }
            else
            {
                F1Book.ObjAddSelection(objId);
            }

            // The event lists the whole resulting selection, not only objName.
            IList<string> objList = new List<string>();
            short count = F1Book.ObjGetSelectionCount();
            int id = 0;
            for (Int16 i = 0; i < count; i++)
            {
                F1Book.ObjGetSelection(i, ref id);
                objList.Add(F1Book.get_ObjName(id));
            }

            OnObjectSelectionChanged(new ObjectSelectionChangedEventArgs(objList));
        }

        /// <summary>
        /// Saves an object's graphic format (rectangle, etc.)
        /// </summary>
        /// <param name="objName">Name of object to be saved</param>
        /// <returns>Formats that are saved</returns>
        public SpreadsheetControl.SavedGraphicalObjectFormats SaveGraphicalObjectFormats(string objName)
        {
            FillFormat fillFormat = GetObjectFill(objName);
            LineFormat lineFormat = GetObjectOutline(objName);
            return new SpreadsheetControl.SavedGraphicalObjectFormats(fillFormat, lineFormat);
        }

        /// <summary>
        /// Restores an object's graphic format (rectangle, etc.)
        /// </summary>
        /// <param name="objName">Name of object to be restored</param>
        /// <param name="graphicalObjectFormats">Saved formats to restore</param>
        public void RestoreGraphicalObjectFormats(string objName, SpreadsheetControl.SavedGraphicalObjectFormats graphicalObjectFormats)
        {
            SetObjectFill(objName, graphicalObjectFormats.FillFormat);
            SetObjectOutline(objName, graphicalObjectFormats.LineFormat);
        }

        /// <summary>
        /// Gets a value indicating whether the object is selected or not
        /// </summary>
        /// <param name="objName">Object Name</param>
        /// <returns>true if the object is selected, otherwise false</returns>
        public bool IsObjectSelected(string objName)
        {
            if (String.IsNullOrEmpty(objName))
            {
                return false;
            }

            int objId = F1Book.ObjNameToID(objName);

            short selectionCount = F1Book.ObjGetSelectionCount();
            int id = 0;

            for (short i = 0; i < selectionCount; i++)
            {
                F1Book.ObjGetSelection(i, ref id);
                if (id == objId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the Object Size (Width x Height)
        /// </summary>
        /// <param name="objName">Object Name</param>
        /// <returns>Object Size</returns>
        public Size GetObjectSize(string objName)
        {
            float left, top, width, height;

            // Created before the null check so that the finally block always restores the current
            // sheet.
            SelectCurrentSheet selectCurrentSheet = new SelectCurrentSheet(this);
            try
            {
                if (String.IsNullOrEmpty(objName))
                {
                    return Size.Empty;
                }

                F1Book.ObjGetPos(F1Book.ObjNameToID(objName), out left, out top, out width, out height);
                F1Rect result = F1Book.ObjPosToTwipsEx(left, top, width, height);
                Rectangle rect = GraphicsHelper.TwipsToPixel(new Rectangle(result.Left, result.Top, result.Width, result.Height));
                // The F1Rect is released at once rather than waiting for finalization.
                if (Marshal.IsComObject(result)) Marshal.ReleaseComObject(result); // it is a COM object
                return new Size(rect.Width, rect.Height);
            }
            finally
            {
                if (selectCurrentSheet != null)
                {
                    selectCurrentSheet.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets the Object Coordinates (Left, Top, Right, Bottom)
        /// </summary>
        /// <param name="objName">Object name</param>
        /// <returns>Coordinates</returns>
        public GraphicalObjectCellRange GetObjectCoordinates(string objName)
        {
            float left, top, width, height;

            SelectCurrentSheet selectCurrentSheet = new SelectCurrentSheet(this);
            try
            {
                if (String.IsNullOrEmpty(objName))
                {
                    return null;
                }

                F1Book.ObjGetPos(F1Book.ObjNameToID(objName), out left, out top, out width, out height);
                // The width and height from ObjGetPos are passed where the range expects right and
                // bottom edges, matching what SetObjectCoordinates writes back.
                return new GraphicalObjectCellRange(left, top, width, height);
            }
            finally
            {
                if (selectCurrentSheet != null)
                {
                    selectCurrentSheet.Dispose();
                }
            }
        }

        /// <summary>
        /// Sets the Object Coordinates 
        /// </summary>
        /// <param name="objName">Object Name</param>
        /// <param name="coordinates">Coordinates</param>
        public void SetObjectCoordinates(string objName, GraphicalObjectCellRange coordinates)
        {
            if (String.IsNullOrEmpty(objName))
            {
                return;
            }

            F1Book.ObjSetPos(F1Book.ObjNameToID(objName),
                (float)coordinates.Left, (float)coordinates.Top, (float)coordinates.Right, (float)coordinates.Bottom);
            // Sets the position and then raises ObjectMouseUp with the new pixel size, as a user
            // resize would.
            OnObjectMouseUp(new ObjectResizedEventArgs(objName, GetObjectSize(objName)));
        }

        /// <summary>
        /// Sets an objects size
        /// </summary>
        /// <param name="objName">Object Name</param>
        /// <param name="size">New Object Size (Width x Height)</param>
        public void SetObjectSize(string objName, Size size)
        {
            if (String.IsNullOrEmpty(objName))
            {
                return;
            }

            float left, top, width, height;

            int objectId = F1Book.ObjNameToID(objName);
            F1Book.ObjGetPos(F1Book.ObjNameToID(objName), out left, out top, out width, out height);

            // Pixel size plus the current pixel position is turned into twips. The twips right and
            // bottom edges are then mapped by TwipsToRC onto a column and row, which become the new
            // right and bottom edges while left and top stay unchanged.
            Point objPoint = GetObjectPosition(objName);
            int fRow, fCol;
            Rectangle rect = GraphicsHelper.PixelToTwips(new Rectangle(objPoint.X, objPoint.Y, size.Width, size.Height));
            F1Book.TwipsToRC(rect.Right, rect.Bottom, out fRow, out fCol);
            F1Book.ObjSetPos(objectId, left, top, (float)fCol, (float)fRow);
        }

        private Point GetObjectPosition(string objName)
        {
            if (String.IsNullOrEmpty(objName))
            {
                return Point.Empty;
            }

            float left, top, width, height;

            F1Book.ObjGetPos(F1Book.ObjNameToID(objName), out left, out top, out width, out height);

            F1Rect result = F1Book.ObjPosToTwipsEx(left, top, width, height);
            Rectangle rect = GraphicsHelper.TwipsToPixel(new Rectangle(result.Left, result.Top, result.Width, result.Height));
            if (Marshal.IsComObject(result)) Marshal.ReleaseComObject(result); // it is a COM object

            return new Point(rect.Left, rect.Top);
        }

        /// <summary>
        /// Gets all objects (by name) in the sheet
        /// </summary>
        /// <returns>Object Names</returns>
        public IList<string> GetAllObjects()
        {
            IList<string> objects = new List<string>();

            try
            {
                int objId = F1Book.ObjFirstID();
                // There is no end test. The walk ends only when ObjNextID or a lookup throws past
                // the last object.
                while (true)
                {
                    string name = F1Book.get_ObjName(objId);
                    F1ObjTypeConstants t = F1Book.ObjGetType(objId);

                    // Unnamed objects get a GUID name so that they can be addressed by name.
                    // Comments, charts, file objects and free notes are never renamed, and stay
                    // out of the list if they are unnamed.
                    if (String.IsNullOrEmpty(name) && (t != F1ObjTypeConstants.F1ObjTypeComment && t != F1ObjTypeConstants.F1ObjTypeChart && t != F1ObjTypeConstants.F1ObjTypeFileObj && t != F1ObjTypeConstants.F1ObjTypeFreeNote))
                    {
                        name = Guid.NewGuid().ToString();
                        F1Book.set_ObjName(objId, name);
                    }

                    if (!String.IsNullOrEmpty(name))
                    {
                        objects.Add(F1Book.get_ObjName(objId));
                    }

                    objId = F1Book.ObjNextID(objId);
                }
            }
            catch
            {
                //Empty catch-blocl. The iteration ends with an exception after the last object, or at once when there are no objects in the sheet
            }

            return objects;
        }

        /// <summary>
        /// Replaces a graphic Object object with a one pixel by one pixel representation of the object to
        /// reduce binary file size
        /// </summary>
        /// <param name="objName">Object Name</param>
        public void OptimizeGraphicForSerialization(string objName)
        {
            int objectId = F1Book.ObjNameToID(objName);

            F1ObjTypeConstants objType = F1Book.ObjGetType(objectId);
            if (objType == F1ObjTypeConstants.F1ObjTypePicture)
            {
                // The 1x1 placeholder replaces the stored picture. Only picture objects are
                // changed.
                Metafile mf = GraphicsHelper.ConvertToMetafile(new Bitmap(1, 1));

                // Convert the Metafile to HENHMETAFILE for compatibility reasons
#pragma warning disable 642
                IntPtr henhmetafile = mf.GetHenhmetafile();
#pragma warning restore 642

                F1Book.ObjSetPicture(objectId, (Int32)henhmetafile, (Int16)8,
                                        1, 1);
            }
        }

        public void SetObjectName(string oldObjectName, string newObjectName)
        {
            // The registry stores names by ID and is not updated here.
            int objId = F1Book.ObjNameToID(oldObjectName);
            F1Book.set_ObjName(objId, newObjectName);
        }

        public void ShowActiveObject()
        {
            F1Book.ShowActiveCell();
        }

        #endregion

        #region Events

        /// <summary>
        /// Invoked when the selection of objects changes.  Remembers the first selected
        /// object and raises the ObjectSelectionChanged event
        /// </summary>
        /// <param name="e">Selected Object Change Event Arguments</param>
        public virtual void OnObjectSelectionChanged(ObjectSelectionChangedEventArgs e)
        {
            // Only the first selected name is kept as the last selected object. An empty selection
            // clears it.
            if (e.SelectedObjects.Count > 0)
            {
                m_LastSelectedObject = e.SelectedObjects[0];
            }
            else
            {
                m_LastSelectedObject = null;
            }

            if (m_ObjectSelectionChanged != null)
            {
                m_ObjectSelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Invoked when a graphic object is moved or resized
        /// </summary>
        /// <param name="e">Size Change Event Arguments</param>
        protected virtual void OnObjectMouseUp(ObjectResizedEventArgs e)
        {
            if (m_ObjectMouseUp != null)
            {
                m_ObjectMouseUp(this, e);
            }
        }

        /// <summary>
        /// Invoked when an object is double-clicked
        /// </summary>
        /// <param name="e">Click Event Argument</param>
        protected virtual void OnObjectDoubleClicked(ObjectClickEventArgs e)
        {
            if (m_ObjectDoubleClicked != null)
            {
                m_ObjectDoubleClicked(this, e);
            }
        }

        /// <summary>
        /// Invoked when an object is clicked
        /// </summary>
        /// <param name="e">Click Event Argument</param>
        protected virtual void OnObjectClicked(ObjectClickEventArgs e)
        {
            if (m_ObjectClicked != null)
            {
                m_ObjectClicked(this, e);
            }
        }

        /// <summary>
        /// Invoked when an object is removed from a sheet
        /// </summary>
        /// <param name="e">Object Removed Event Argument</param>
        protected virtual void OnObjectRemoved(ObjectRemovedEventArgs e)
        {
            if (m_ObjectRemoved != null)
            {
                m_ObjectRemoved(this, e);
            }
        }

        private string m_LastSelectedObject;

        public event EventHandler<ObjectSelectionChangedEventArgs> ObjectSelectionChanged
        {
            add
            {
                m_ObjectSelectionChanged += value;
            }

            remove
            {
                m_ObjectSelectionChanged -= value;
            }
        }

        private event EventHandler<ObjectSelectionChangedEventArgs> m_ObjectSelectionChanged;

        public event EventHandler<ObjectResizedEventArgs> ObjectMouseUp
        {
            add
            {
                m_ObjectMouseUp += value;
            }

            remove
            {
                m_ObjectMouseUp -= value;
            }
        }

        private event EventHandler<ObjectResizedEventArgs> m_ObjectMouseUp;

        public event EventHandler<ObjectRemovedEventArgs> ObjectRemoved
        {
            add
            {
                m_ObjectRemoved += value;
            }

            remove
            {
                m_ObjectRemoved -= value;
            }
        }

        private event EventHandler<ObjectRemovedEventArgs> m_ObjectRemoved;

        public event EventHandler<ObjectClickEventArgs> ObjectClicked
        {
            add
            {
                m_ObjectClicked += value;
            }

            remove
            {
                m_ObjectClicked -= value;
            }
        }

        private event EventHandler<ObjectClickEventArgs> m_ObjectClicked;

        public event EventHandler<ObjectClickEventArgs> ObjectDoubleClicked
        {
            add
            {
                m_ObjectDoubleClicked += value;
            }

            remove
            {
                m_ObjectDoubleClicked -= value;
            }
        }

        private event EventHandler<ObjectClickEventArgs> m_ObjectDoubleClicked;

        /// <summary>
        /// Makes the renderer's own sheet current for the lifetime of the instance, because object
        /// positions are read from whichever sheet is current. Use it in a try/finally and dispose
        /// it so the previously current sheet, event handling and selection display are restored.
        /// </summary>
        internal class SelectCurrentSheet : IDisposable
        {
            public SelectCurrentSheet(FormulaOneGraphicalObjectRenderer renderer)
            {
                m_Renderer = renderer;
                // The cast expects the sheet to be a FormulaOneSheet; any other ISheet gives null
                // here and the member access throws. A null Workbook or a different workbook type
                // leaves m_WorkBook null, and then no sheet switch happens.
                m_WorkBook = (m_Renderer.Sheet as FormulaOneSheet).Workbook as FormulaOneWorkbook;

                if (m_WorkBook != null)
                {
                    m_SavedSheet = m_WorkBook.CurrentSheet;
                    // The sheet switch and the event suppression happen only when the renderer's
                    // sheet is not already the current one. Dispose then undoes them only when the
                    // current sheet differs from the saved sheet, so both steps stay paired.
                    if (m_SavedSheet != m_Renderer.Sheet)
                    {
                        // Selection-changed handling and selection display are turned off before
                        // the current sheet changes. This keeps the temporary switch from raising
                        // selection events or showing a selection on screen.
                        m_WorkBook.DisableSelectionChangedEvent();
                        m_HandleSelectionChangeEvent = m_WorkBook.HandleSelectionChangeEvent;
                        m_WorkBook.HandleSelectionChangeEvent = false;
                        m_ShowSelections = renderer.F1Book.ShowSelections;
                        renderer.F1Book.ShowSelections = F1ShowOffOnAutoConstants.F1False;
                        m_WorkBook.CurrentSheetIndex = m_Renderer.Sheet.SheetIndex;
                    }
                }
            }

            public void Dispose()
            {
                if ((m_WorkBook != null) && (m_SavedSheet != m_WorkBook.CurrentSheet))
                {
                    // The saved sheet is made current again before the selection events are
                    // re-enabled. If the order were reversed, this restoring switch would itself
                    // raise a selection change.
                    m_WorkBook.CurrentSheetIndex = m_SavedSheet.SheetIndex;
                    m_WorkBook.EnableSelectionChangedEvent();
                    m_WorkBook.HandleSelectionChangeEvent = m_HandleSelectionChangeEvent;
                    m_Renderer.F1Book.ShowSelections = m_ShowSelections;
                }
            }

            private FormulaOneGraphicalObjectRenderer m_Renderer;
            private ISheet m_SavedSheet;
            private FormulaOneWorkbook m_WorkBook;
            private bool m_HandleSelectionChangeEvent;
            private F1ShowOffOnAutoConstants m_ShowSelections;
        }

        #endregion
    }
}
