/*
 * Contract for graphical objects on a sheet: pictures, shapes and charts anchored to a
 * GraphicalObjectCellRange. Objects are addressed by string name; the methods that create or
 * register an object return a string, and the per-object methods take an objName. Outline, fill,
 * coordinates, size, markers, selection and z-order can be read or changed. Formats can be saved
 * to a SavedGraphicalObjectFormats and restored from it. Events report selection changes,
 * mouse-up, removal, clicks and double-clicks.
 */
using Mivotor.Common.Controls.SpreadsheetControl;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
	public interface IGraphicalObjectRenderer
	{
		ISheet Sheet { get; }

		event EventHandler<ObjectSelectionChangedEventArgs> ObjectSelectionChanged;
		event EventHandler<ObjectResizedEventArgs> ObjectMouseUp;
		event EventHandler<ObjectRemovedEventArgs> ObjectRemoved;
		event EventHandler<ObjectClickEventArgs> ObjectClicked;
		event EventHandler<ObjectClickEventArgs> ObjectDoubleClicked;

		Mode Mode
		{
			get;
			set;
		}
		/// <summary>
		/// CreatePicture, AddShape and AddChart each return a string, the same type the per-object
		/// methods below take as objName.
		/// </summary>
		string CreatePicture(GraphicalObjectCellRange cellRange);
		void UpdatePictureIsotropic(string objName, Metafile metafile, int width, int height);
		void UpdatePicture(string objName, Metafile metafile, int width, int height, bool useWmf);
		void UpdatePicture(string objName, Image image);
		string AddShape(ShapeType shapeType, GraphicalObjectCellRange cellRange);
		string AddChart(GraphicalObjectCellRange cellRange);
		/// <summary>
		/// Takes the pasted object's string and returns a string, which need not equal the one
		/// passed in.
		/// </summary>
		string RegisterObjectAfterPasteOperation(string pastedObject);
		void SetMarkers(string objName, MarkerType markerType, Color color);
		void RemoveObject(string objName, bool fireObjectRemovedEvent);
		GraphicalObjectCellRange GetObjectCoordinates(string objName);
		void SetObjectCoordinates(string objName, GraphicalObjectCellRange coordinates);
		Size GetObjectSize(string objName);
		void BringObjectToFront();
		void SendObjectToBack();
		void SetObjectOutline(string objName, LineFormat outline);
		void SetObjectFill(string objName, FillFormat fill);
		LineFormat GetObjectOutline(string objName);
		FillFormat GetObjectFill(string objName);
		void SelectObject(string objName, SelectionType selectionType);
		SavedGraphicalObjectFormats SaveGraphicalObjectFormats(string objName);
		void RestoreGraphicalObjectFormats(string objName, SavedGraphicalObjectFormats graphicalObjectFormats);
		bool IsObjectSelected(string objName);
		void RemoveSelectedObjects();
		IList<string> GetAllObjects();
		void OptimizeGraphicForSerialization(string objName);
		/// <summary>
		/// Takes both the old and the new name, so any name a caller has stored has to be updated
		/// after the call.
		/// </summary>
		void SetObjectName(string oldObjectName, string newObjectName);
		void ShowActiveObject();
	}
}
