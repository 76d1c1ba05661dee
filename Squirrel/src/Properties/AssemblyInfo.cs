using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Squirrel.Tests")]
