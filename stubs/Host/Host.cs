// Stand-in for the CAD host program: loads the subassembly's DLL and calls its class as the host does.
using System;
using System.Reflection;

static class Host {
	static void Main(string[] args) {
		var type = Assembly.LoadFrom(args[0]).GetType("Subassembly.RStO12_Tafel_3_Zeile_4_V2020", true);
		var subassembly = Activator.CreateInstance(type, true);
		foreach (var name in new[] { "GetLogicalNames", "GetInputParameters", "GetOutputParameters", "Draw" })
			type.GetMethod(name).Invoke(subassembly, null);
	}
}
