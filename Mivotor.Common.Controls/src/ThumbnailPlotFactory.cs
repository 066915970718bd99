using System;

namespace Mivotor.Common.Controls
{

	/// <summary>
	/// Creates an instance of a plot of type IThumbnailPlot used for the thumbnail display.
	/// For example, the thumbnail display can be used in the Chromatogram view and the Spectral view.
	/// </summary>
	public static class ThumbnailPlotFactory
	{

		/// <summary>
		/// Creates an instance of an implementation of the IThumbnailPlot interface for the requested type of thumbnail.
		/// </summary>
		/// <typeparam name="T">
		/// The type of the data that needs to be displayed
		/// Can be of type
		///		1. Mivotor.Datastore.CompoundChrom for chromatogram thumbnail
		///		2. Wavelength for spectra thumbnail
		/// </typeparam>
		/// <param name="type">Desired type of thumbnail</param>
		/// <returns>Implementation of the IThumbnail</returns>
		/// <exception cref="NotSupportedException">The plot type is not supported</exception>
		public static IThumbnailPlot<T> CreatePlot<T>(ThumbnailType type)
		{
			// Both plot types are loaded by assembly-qualified name through reflection, so a
			// rename or move of the target class only fails at run time, not at build time.
			if (type == ThumbnailType.ChromatogramThumbnail)
			{
				// Hack to get around cyclic reference issue.
				return Activator.CreateInstance(Type.GetType("Mivotor.Chromeleon.UserInterface.VisualComponents.ChromatogramView.Model.SimplePlot, Mivotor.ChromatogramView")) as IThumbnailPlot<T>;
			}
			// If the type cannot be resolved or does not implement IThumbnailPlot<T>, the result
			// here is null rather than an exception.
			if (type == ThumbnailType.SpectraThumbnail)
			{
				// Hack to get around cyclic reference issue.
				return Activator.CreateInstance(Type.GetType("Mivotor.Chromeleon.UserInterface.VisualComponents.SpectralView.Models.ThumbnailSpectralPlotModel, Mivotor.SpectralView")) as IThumbnailPlot<T>;
			}
			// Any other ThumbnailType value ends here.
			throw new NotSupportedException(type + " is not supported");
		}
	}
}
