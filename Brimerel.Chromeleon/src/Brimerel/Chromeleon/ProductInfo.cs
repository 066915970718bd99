/*
 * Exposes fixed product identity values as read-only static properties over private constants,
 * plus a data layer version created once at type initialization.
 */
using System;


namespace Brimerel.Chromeleon
{
  public static class ProductInfo
  {
    public static string Company
    {
      get { return s_Company; }
    }


    public static string Copyright
    {
      get { return s_Copyright; }
    }


    public static Version DataLayerVersion
    {
      get { return sm_DataLayerVersion; }
    }


    public static string Name
    {
      get { return s_MarketingName; }
    }


    public static string ProductName
    {
      get { return s_ProductName; }
    }


    public static string ProductVersionName
    {
      get { return s_ProductVersionName; }
    }


    public static string ShortName
    {
      get { return s_ShortMarketingName; }
    }


    public static Version Version
    {
      // Parses VersionString on every read, so each caller gets a new Version object; these
      // compare equal, with major 7, minor 2, build 5 and revision 9678.
      get { return new Version( VersionString ); }
    }


    public static string VersionString
    {
      get { return s_VersionString; }
    }


    private const string s_Company = "Contoso Instruments Inc.";
    private const string s_Copyright = "© Copyright 2009-2017 Contoso Instruments Inc.";
    private const string s_MarketingName = "Contoso Instruments™ Fabrikam™ Chromeleon™ 7";
    private const string s_ProductName = "Contoso Instruments™ Fabrikam™ Chromeleon™ 7 7.2 SR5 MUb";
    private const string s_ProductVersionName = "7.2 SR5 MUb (9678)";
    private const string s_ShortMarketingName = "Chromeleon 7.2 SR5";
    private const string s_VersionString = "7.2.5.9678";
    /// <summary>
    /// Static readonly rather than const because Version is a class; its revision 14 is set
    /// separately from the product's 9678.
    /// </summary>
    private static readonly Version sm_DataLayerVersion = new Version( 7, 2, 5, 14 );
  }
}
