/*
 * On first use of the class, builds a proxy assembly from a C# template and then forwards four
 * parameterless calls to an instance of a type loaded from it by reflection. The static
 * constructor rebuilds the DLL when it is missing or older than the template. A rebuild fills
 * three placeholders and compiles the result. InitializeMethods then loads the assembly, caches
 * the four methods and creates the one shared instance that every wrapper call runs on.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.CSharp;

namespace Subassembly {
	internal class RStO12_Tafel_3_Zeile_4_V2020 {
		/// <summary>
		/// Single proxy instance shared by every instance of this class; set once by
		/// InitializeMethods.
		/// </summary>
		static object _subassemblyProxy = null;

		#region Proxy method invocation

		/// <summary>
		/// Looked up by name with GetMethod, which yields null when the proxy type has no such
		/// public method.
		/// </summary>
		static MethodInfo _DrawMethod = null;
		static MethodInfo _GetLogicalNamesMethod = null;
		static MethodInfo _GetInputParametersMethod = null;
		static MethodInfo _GetOutputParametersMethod = null;

		/// <summary>
		/// Runs once before the class is first used; an exception thrown here surfaces as a
		/// TypeInitializationException.
		/// </summary>
		static RStO12_Tafel_3_Zeile_4_V2020() {

			// The DLL sits beside this assembly, while the template is read from the host
			// executable's folder.
			var proxyDllPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "b663b530f7924991a97497741b0546d8_Proxy.dll");
			var templatePath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ProxyDllTemplate.tpl");
			var isProxyNeedRefresh = false;

			// When the DLL exists but the template does not, the existing DLL is used unchanged.
			if (!File.Exists(proxyDllPath)) {
				isProxyNeedRefresh = true;
			} else if (File.Exists(templatePath)) {
				//If the template file is updated, the proxy dll should also be updated
				var proxyFileUpdatedTime = File.GetLastWriteTime(proxyDllPath);
				var templateFileUpdatedTime = File.GetLastWriteTime(templatePath);
				if (proxyFileUpdatedTime < templateFileUpdatedTime)
					isProxyNeedRefresh = true;
			}

			if (isProxyNeedRefresh) {
				var proxyTemplate = File.ReadAllText(templatePath);
				// Replace substitutes every occurrence of each placeholder.
				var genCodes = proxyTemplate.Replace("%SubassemblyClassName_Proxy%", "RStO12_Tafel_3_Zeile_4_V2020");
				genCodes = genCodes.Replace("%XamlFileName_Proxy%", "b663b530f7924991a97497741b0546d8");
				genCodes = genCodes.Replace("%Version_Proxy%", "13.0.613.0");

				var dllWinForm = "System.Windows.Forms.dll";
				var dllCSharp = "Microsoft.CSharp.dll";
				var dllSystem = "System.dll";
				string[] basicProxyAssemblies = { dllWinForm, dllCSharp, dllSystem };

				if (File.Exists(proxyDllPath))
					File.Delete(proxyDllPath);

				CompileCodes(genCodes, basicProxyAssemblies, proxyDllPath);
			}

			InitializeMethods(proxyDllPath);
		}
		static void InitializeMethods(string dllFile) {

			// Any load or reflection failure is rethrown with its cause.
			try {
				Assembly assemblyInNeed = Assembly.LoadFrom(dllFile);
				// Passing true makes a missing type throw here instead of returning null.
				Type type = assemblyInNeed.GetType("Autodesk.SubassemblyComposer.CivilRuntime.RStO12_Tafel_3_Zeile_4_V2020", true);
				_DrawMethod = type.GetMethod("Draw");
				_GetLogicalNamesMethod = type.GetMethod("GetLogicalNames");
				_GetInputParametersMethod = type.GetMethod("GetInputParameters");
				_GetOutputParametersMethod = type.GetMethod("GetOutputParameters");
				_subassemblyProxy = Activator.CreateInstance(type);

			} catch (System.Exception ex) {
				throw new System.ApplicationException("Failed to load proxy assembly " + dllFile, ex);
			}
		}

		#endregion

		static void CompileCodes(string sourceCodes, string[] assembliesReferenced, string outputDLLPath) {

			// The third argument asks for debug information; the assembly is written to
			// outputDLLPath.
			var compileParam = new CompilerParameters(assembliesReferenced, outputDLLPath, true);
			compileParam.GenerateExecutable = false;

			using (var codeProvider = new CSharpCodeProvider()) {
				var compileRes = codeProvider.CompileAssemblyFromSource(compileParam, new string[] { sourceCodes });
				if (compileRes.Errors.HasErrors) {
					// The message puts the header first, then each compiler error on its own line.
					string text = "Failed to compile assembly from source!" + Environment.NewLine + string.Join(Environment.NewLine, compileRes.Errors.Cast<CompilerError>());
					throw new System.ApplicationException(text);
				}
			}
		}

		/// <summary>
		/// Each wrapper invokes its cached method on the shared proxy with no arguments and ignores
		/// any return value.
		/// </summary>
		public void Draw() {
			_DrawMethod.Invoke(_subassemblyProxy, new object[] {});
		}
		public void GetLogicalNames() {
			_GetLogicalNamesMethod.Invoke(_subassemblyProxy, new object[] {});
		}
		public void GetOutputParameters() {
			_GetOutputParametersMethod.Invoke(_subassemblyProxy, new object[] {});
		}
		public void GetInputParameters() {
			_GetInputParametersMethod.Invoke(_subassemblyProxy, new object[] {});
		}
	}
}
