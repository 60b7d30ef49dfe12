// Stand-in for the graphic engine's command-line parsing.
using System;
using System.IO;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.Engine
{
    public enum WindowSizes
    {
        FULL,
        HALF,
        NATIVE,
        SCALING
    }

    public class CommandArgument
    {
        public string GraphicFile { get; set; }

        public WindowSizes WindowSize { get; set; }
    }

    /// <summary>
    /// Parses "&lt;graphic file&gt; [FULL|HALF|NATIVE|SCALING]"; without a size it is SCALING.
    /// </summary>
    public class CommandParsingService
    {
        public CommandArgument CommandArgument { get; private set; }

        public bool ParseCommand(string commandLine)
        {
            string[] words = commandLine.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words.Length > 2 || !File.Exists(words[0]))
                return false;
            if (words.Length == 2 && !Enum.IsDefined(typeof(WindowSizes), words[1]))
                return false;

            CommandArgument = new CommandArgument();
            CommandArgument.GraphicFile = words[0];
            CommandArgument.WindowSize = words.Length == 2 ? (WindowSizes)Enum.Parse(typeof(WindowSizes), words[1]) : WindowSizes.SCALING;
            return true;
        }
    }
}
