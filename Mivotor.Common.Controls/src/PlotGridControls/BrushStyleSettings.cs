using System;
using System.ComponentModel;
using Mivotor.Common.Plotting.Model;

namespace Mivotor.Common.Controls.PlotGridControls
{
  /// <summary>
  /// Implementations turn their settings into a BrushStyle and raise Changed when the settings
  /// alter.
  /// </summary>
  public interface IBrushStyleSettings
  {
    /// <summary>
    /// Summary description for IBrushStyleSettings.
    /// </summary>

    BrushStyle ConvertToBrushStyle();

    /// <summary>
    /// Represents the method that will handle <see cref="IBrushStyleSettings.Changed"/> event.
    /// </summary>
    event EventHandler Changed;
  }

  /// <summary>
  /// Carries both INotifyPropertyChanged and a plain Changed event, so listeners may subscribe to
  /// either.
  /// </summary>
  public interface IStyleDescription: INotifyPropertyChanged
  {
    /// <summary>
    /// Name of style to displayed
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Represents the method that will handle <see cref="IBrushStyleSettings.Changed"/> event.
    /// </summary>
    event EventHandler Changed;
  }
}
