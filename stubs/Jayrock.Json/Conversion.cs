// Stand-in for the Jayrock JSON library (Jayrock.Json), which no package registry serves here.
// The project only imports the namespace Jayrock.Json.Conversion (N47_PrintForm_Dataview); this type makes it exist.
namespace Jayrock.Json.Conversion
{
    public static class JsonConvert
    {
    }
}
