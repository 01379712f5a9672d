using System.Runtime.CompilerServices;

// The tests (tests/Tests.csproj) reach the program's internal classes.
[assembly: InternalsVisibleTo("Tests")]
