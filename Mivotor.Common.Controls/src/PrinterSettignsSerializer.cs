/*
 * Stores PrinterSettings as a Base64 string and reads them back. ConvertToBase64 copies the
 * settings into a PrinterSettingsSerializable snapshot, writes it with BinaryFormatter and
 * Base64-encodes the stream buffer. ConvertFromBase64 decodes the string and deserializes it
 * through a custom binder, which limits the types the stream may name. It then asks the snapshot
 * to rebuild a new PrinterSettings object. Exceptions from either direction are rethrown unchanged
 * to the caller.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Mivotor.Common.Controls.SpreadsheetControl;
using System.Reflection;
using System.Drawing.Printing;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Utility class to provide serialization support for printerSettings
    /// </summary>
    public class PrinterSettingsSerializer
    {
        /// <summary>
        /// Convert printerSetting into base64 string
        /// </summary>
        public static string ConvertToBase64(PrinterSettings printerSettings)
        {
            try
            {
                // The snapshot is what gets serialized, not PrinterSettings itself; it keeps only
                // the plain values it copies.
                PrinterSettingsSerializable printerSettingsSerializable =
                    new PrinterSettingsSerializable(printerSettings);

                using (MemoryStream stream = new MemoryStream())
                {
                    BinaryFormatter bformatter = new BinaryFormatter();
                    
                    bformatter.Serialize(stream, printerSettingsSerializable);
                    return Convert.ToBase64String(stream.GetBuffer());
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Convert Base64 string back into printerSettings
        /// </summary>
        public static PrinterSettings ConvertFromBase64(string base64, bool initWithDefaultPrinter)
        {
            try
            {
                // Input that is not valid Base64 throws here, before any deserialization starts.
                byte[] bytes = Convert.FromBase64String(base64);

                using (MemoryStream stream = new MemoryStream(bytes))
                {
                    BinaryFormatter bformatter = new BinaryFormatter();
                    // Without this binder the formatter would resolve each type by the assembly
                    // name and version recorded in the stream.
                    bformatter.Binder = new AllowAllAssemblyVersionsDeserializationBinder();

                    PrinterSettingsSerializable printerSettingsSerializable =
                        bformatter.Deserialize(stream) as PrinterSettingsSerializable;

                    // The flag decides whether the stored printer name is used or the machine's
                    // default printer is kept.
                    return printerSettingsSerializable.GetPrinterSettings(initWithDefaultPrinter);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Binds the serialized printer settings types regardless of the assembly version
    /// </summary>
    internal sealed class AllowAllAssemblyVersionsDeserializationBinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// The assemblyName argument is ignored, so a stream written by any version of these
        /// assemblies still binds to the types loaded now.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(PrinterSettingsSerializable).FullName)
            {
                return typeof(PrinterSettingsSerializable);
            }
            // Covers the value types the snapshot holds, such as Margins, PaperSize, PaperSource,
            // PrinterResolution, Duplex and PrintRange, all looked up in the assembly that defines
            // PrinterSettings.
            if (typeName != null && typeName.StartsWith("System.Drawing.Printing.", StringComparison.Ordinal))
            {
                Type printingType = typeof(PrinterSettings).Assembly.GetType(typeName);
                if (printingType != null)
                {
                    return printingType;
                }
            }
            // Any other type name, or a printing name that doesn't resolve, stops Deserialize with
            // this exception.
            throw new System.Runtime.Serialization.SerializationException(
                String.Format("Type {0} is not allowed.", typeName));
        }
    }
}
