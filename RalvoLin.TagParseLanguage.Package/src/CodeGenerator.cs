/*
 * Acts as a Visual Studio custom tool for .tpl2 files. GenerateCode ignores the editor's content
 * and runs an embedded template through the base text-template engine, after substituting the
 * input path into it. It then strips the leading 3-byte UTF-8 byte order mark from the output.
 * RegisterClass and UnregisterClass run at COM registration time to add or remove the HKLM key
 * that maps GeneratorExtension, under the CSLangGUID node, to GeneratorName.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.TextTemplating.VSHost;

namespace Ralvolin.TagParseLanguage
{
	[Guid("4B041800-E61B-4738-8D92-986152F448A7")]
	public class CodeGenerator : TemplatedCodeGenerator
	{
        private static string VSVersion = "9.0";
        private static string CSLangGUID = "{fae04ec1-301f-11d3-bf4b-00c04f79efbc}";
        private static string GeneratorExtension = ".tpl2";
        private static string GeneratorName = "TclFileCodeGenerator";
        
		protected override byte[] GenerateCode(string InputFileName, string InputFileContent)
		{
            // The length checked is the size of the file on disk in bytes, not InputFileContent;
            // files under 10 bytes make the method return null.
            FileInfo info = new FileInfo(InputFileName);
            if (info.Length < 10)
            {
                return null;
            }
            // The incoming content is replaced by the TagParseGenerator resource, decoded as
            // UTF-8.
            InputFileContent = Encoding.UTF8.GetString(RalvoLin.TagParseLanguage.CodeGeneration.TagParseResources.TagParseGenerator);
            // Every %INPUTFILENAME% placeholder in the template becomes the full input path.
            InputFileContent = InputFileContent.Replace("%INPUTFILENAME%", InputFileName);
			byte[]  bytes = base.GenerateCode(InputFileName, InputFileContent);

            // skip the [EF BB BF] bytes that the encoder generates but the compiler doesn't like ..
            byte[] checkedBytes = new byte[bytes.Length - 3];
            // Copies from index 3 onward, so 103 generated bytes become 100.
            Array.Copy(bytes, 3, checkedBytes, 0, bytes.Length - 3);
            return checkedBytes;
        }

        [ComRegisterFunction]
        public static void RegisterClass(Type typ)
        {
			Microsoft.Win32.RegistryKey key;
			string keyname = @"SOFTWARE\Microsoft\VisualStudio\" + VSVersion + @"\Generators\" + CSLangGUID +
                             @"\" + GeneratorExtension + @"\";
			// CreateSubKey opens the key if it already exists, so registering twice just rewrites
			// the default value.
			key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(keyname);
			key.SetValue("", GeneratorName);
			key.Close();
        }

        [ComUnregisterFunction]
        public static void UnregisterClass(Type typ)
        {
			string keyname = @"SOFTWARE\Microsoft\VisualStudio\" + VSVersion + @"\Generators\" + CSLangGUID +
                             @"\" + GeneratorExtension + @"\";
            // Passing false keeps a missing key from throwing during unregistration.
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(keyname, false);
        }
	}
}
