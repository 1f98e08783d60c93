using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("WellaVia.Tests")]
