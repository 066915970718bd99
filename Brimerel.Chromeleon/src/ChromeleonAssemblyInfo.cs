using System.Reflection;


[assembly: AssemblyVersion( "7.2.5.0" )]
