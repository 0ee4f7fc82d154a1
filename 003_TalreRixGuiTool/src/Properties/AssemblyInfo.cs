using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("TalreRix.Tests")]
