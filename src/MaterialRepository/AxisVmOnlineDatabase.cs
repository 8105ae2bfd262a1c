using System.Reflection;
using Newtonsoft.Json;

namespace RevitApiDLL.MaterialRepository;

/// <summary>
/// The AxisVM material library. Load reads AxisMaterials.json, which ships with the add-in.
/// </summary>
public class AxisVmOnlineDatabase
{
    public AxisMaterialsProvider AxisMaterialsProvider { get; private set; }

    /// <summary>
    /// Runs synchronously and returns an already completed task. AxisMaterialsProvider is null
    /// until Load has run.
    /// </summary>
    public Task Load()
    {
        string lFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
            "MaterialRepository", "AxisMaterials.json");
        AxisMaterialsProvider = new AxisMaterialsProvider(JsonConvert.DeserializeObject<List<AxisMaterial>>(File.ReadAllText(lFileName)));
        return Task.CompletedTask;
    }
}
