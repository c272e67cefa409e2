using System.Runtime.CompilerServices;

// The installer, the setup UI and the server tool use the internal CRC and database services, and the tests check them.
[assembly: InternalsVisibleTo("SelvaRaDBInstaller")]
[assembly: InternalsVisibleTo("SelvaRaSetupUI")]
[assembly: InternalsVisibleTo("DSEServerTool")]
[assembly: InternalsVisibleTo("SelvaRa.Tests")]
