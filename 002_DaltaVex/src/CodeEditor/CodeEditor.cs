/*
 * Single shared holder of syntax settings for code editing controls. The constructor registers the
 * instance, locates the settings folder under the resource manager's base directory, sets
 * outlining defaults and then overlays a saved settings file if one exists. PrepareCsEditor later
 * copies those settings into an editor and gives it a C# lexer loaded with the syntax scheme file.
 */
using System;
using System.IO;

using QWhale.Syntax;
using QWhale.Editor;

namespace DaltaVex.CodeEditor
{
    public class CodeEditor
    {
        public static String SettingsDirectory   = "";
        public static String GlobalSettingsFile  = "";
        public static String SyntaxSettingsFile  = "";

        private static CodeEditor ms_cInstance = null; 
        private SyntaxSettings GlobalSettings;
        
        public static CodeEditor Instance
        {
            get { return ms_cInstance;  }
        }

        /// <summary>
        /// A second construction throws, so Instance stays the first editor created.
        /// </summary>
        public CodeEditor()
        {
            if (CodeEditor.ms_cInstance != null)
                throw new Exception("You can only have one code editor instance in your application");

            CodeEditor.ms_cInstance = this;

            //  The settings file names should be set up ahead of time by the app

            SettingsDirectory = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "IxvaBex");

            GlobalSettings = new SyntaxSettings();
            GlobalSettings.AllowOutlining = true;                   // Turn on outlining
            // XOR flips the DrawLines flag from its default rather than forcing it on or off.
            GlobalSettings.OutlineOptions ^= OutlineOptions.DrawLines;

            // load the GlobalSettings from disk
            if (Directory.Exists(SettingsDirectory))
            {
                String prefFilePath = Path.Combine(SettingsDirectory, GlobalSettingsFile);
                FileInfo sf = new FileInfo(prefFilePath);
                // When the folder or file is missing, the defaults set above stay in effect.
                if (sf.Exists)
                {
                    GlobalSettings.LoadFile(prefFilePath);
                }
            }
        }

        public void PrepareCsEditor(SyntaxEdit cEditor)
        {
            GlobalSettings.ApplyToEdit(cEditor);

            // Each editor receives its own new parser, and no existence check is made before
            // LoadScheme, unlike the settings file above.
            cEditor.Lexer = new CsParser();
            cEditor.Lexer.LoadScheme(Path.Combine(SettingsDirectory, SyntaxSettingsFile));
        }
    }
}
