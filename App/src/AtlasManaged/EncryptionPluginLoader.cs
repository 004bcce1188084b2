/*
 * Loads DLLs from a plugin folder into a MEF catalog and hands out an ICipherProvider export from
 * them. The folder is resolved against the application's base directory. Each DLL's public key is
 * compared byte by byte with the executing assembly's, and only a full match is cataloged unless
 * requireSignatureCheck is false. Caught load and reflection failures are skipped silently, other
 * errors are written to the console, and the next file is tried. EncryptionProvider returns null
 * when no parts were found.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Security;
using App.Editing;

namespace AtlasManaged
{
    public sealed class EncryptionPluginLoader
    {
        private CompositionContainer container;

        private bool hasPlugins;

        private static string GetFullUpperPath(string path)
        {
            if (!Path.IsPathRooted(path) && AppDomain.CurrentDomain.BaseDirectory != null)
            {
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            }
            return Path.GetFullPath(path).ToUpperInvariant();
        }

        public static string[] GetPluginFiles(string folder, string extension)
        {
            // Directory.GetFiles runs outside the constructor's try block, so a missing folder
            // throws out of the constructor.
            return Array.ConvertAll(Directory.GetFiles(GetFullUpperPath(folder), "*." + extension), (string file) => file.ToUpperInvariant());
        }

        public EncryptionPluginLoader(string pluginFolderName, bool requireSignatureCheck = true)
        {
            byte[] publicKey = Assembly.GetExecutingAssembly().GetName().GetPublicKey();
            AggregateCatalog aggregateCatalog = new AggregateCatalog();
            string[] array = GetPluginFiles(pluginFolderName, "dll");
            for (int i = 0; i < array.Length; i++)
            {
                string text = array[i];
                bool flag = true;
                try
                {
                    Assembly assembly = Assembly.LoadFile(text);
                    byte[] publicKey2 = assembly.GetName().GetPublicKey();
                    // A missing public key on either side fails the match, so an assembly without
                    // one is added only when requireSignatureCheck is false.
                    if (publicKey.Length == publicKey2.Length && publicKey.Length > 0 && publicKey2.Length > 0)
                    {
                        for (int j = 0; j < publicKey.Length; j++)
                        {
                            if (publicKey[j] != publicKey2[j])
                            {
                                flag = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                    if (flag || !requireSignatureCheck)
                    {
                        AssemblyCatalog assemblyCatalog = new AssemblyCatalog(assembly);
                        aggregateCatalog.Catalogs.Add(assemblyCatalog);
                    }
                }
                catch (FileNotFoundException)
                {
                }
                catch (FileLoadException)
                {
                }
                catch (BadImageFormatException)
                {
                }
                catch (ReflectionTypeLoadException)
                {
                }
                catch (SecurityException)
                {
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error loading plugin: " + ex.Message);
                }
            }
            // A DLL with no composable parts adds nothing to this count, so hasPlugins stays false
            // when the loaded assemblies export nothing.
            if (aggregateCatalog.Count<ComposablePartDefinition>() > 0)
            {
                hasPlugins = true;
            }
            container = new CompositionContainer(aggregateCatalog, Array.Empty<ExportProvider>());
        }

        public ICipherProvider EncryptionProvider
        {
            get
            {
                if (hasPlugins)
                {
                    // MEF's GetExport throws unless there is exactly one ICipherProvider export.
                    return container.GetExport<ICipherProvider>().Value;
                }
                return null;
            }
        }
    }
}
