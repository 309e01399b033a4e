// Test-only Norremex.Global: src/Global.cs needs WPF, and CommunicationProcess reads just this.
namespace Norremex { class Global { public static readonly APSM.Struct.Informations Informations = new APSM.Struct.Informations(); } }
