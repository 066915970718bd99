/*
 * Interfaces for controls that are hosted in a designer and serialized. IControlCmSerializable
 * combines designer hosting with ICmSerializable and ICmExtensibleDataObject and adds a
 * SerializationId. Browsable(false) keeps these members out of the property grid.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using Mivotor.Common.Serialization;

namespace Mivotor.Common.Forms
{
  public interface IControlCmSerializable : IHostableControl, ICmSerializable, ICmExtensibleDataObject
  {
    [Browsable(false)]
    string SerializationId { get; }
  }

  /// <summary>
  /// NotSupported is last, at value 4.
  /// </summary>
  public enum SerializationType
  {
    String,   // Support for the Chromeleon 6 code generation
    Binary,
    Serializable,
    DataContract,
    NotSupported

  }

  public interface IHostableControl
  {
    [Browsable(false)]
    IDesignerHost DesignerHost { get; set; }
  }

  public interface IExclusionAttributeProvider
  {
    Attribute ExclusionAttribute { get; }
  }

  public interface IPropertyFilter
  {
    [Browsable(false)]
    object PropertyFilter { get; }
  }

  public interface ISupportTextLocalization
  {
    string TextResourceKey { get; set; }
  }


}
