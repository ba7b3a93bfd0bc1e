// Stand-in of ScriptHookVDotNet v3's GTA.UI for running ArmorKit outside the game: draws are kept
// for the current frame as text, and messages are printed as one line each when posted.
using System.Drawing;
using System.Globalization;
using System.IO;

namespace GTA.UI
{
    public enum Font { ChaletLondon = 0 }

    public enum Alignment { Center = 0 }

    public static class Screen
    {
        /// <summary>
        /// The duration is ignored here and the line is printed at once, while ScriptHookVDotNet
        /// keeps the subtitle on screen for that many milliseconds.
        /// </summary>
        public static void ShowSubtitle(string message, int duration) => Host.Print("subtitle: " + message);

        public static void ShowHelpTextThisFrame(string helpText) => Host.Print("help: " + helpText);
    }

    public static class Notification
    {
        public static int Show(string message)
        {
            Host.Print("notification: " + message);
            return 0;
        }

        public static int PostTickerForced(string message, bool isImportant, bool cacheMessage)
        {
            Host.Print("ticker: " + message);
            return 0;
        }
    }

    public class Sprite
    {
        readonly string texture;
        readonly SizeF size;
        readonly PointF position;
        readonly Color color;
        readonly float rotation;

        public Sprite(string textureDict, string textureName, SizeF size, PointF position, Color color, float rotation)
            : this(textureDict + "/" + textureName, size, position, color, rotation) { }

        protected Sprite(string texture, SizeF size, PointF position, Color color, float rotation)
        {
            this.texture = texture;
            this.size = size;
            this.position = position;
            this.color = color;
            this.rotation = rotation;
        }

        public void Draw() => Host.Draw(string.Format(CultureInfo.InvariantCulture, "sprite {0} size {1}x{2} at {3},{4} color {5},{6},{7},{8} rotation {9}",
            texture, size.Width, size.Height, position.X, position.Y, color.A, color.R, color.G, color.B, rotation));
    }

    public class CustomSprite : Sprite
    {
        /// <summary>Throws FileNotFoundException for a missing file, as the real one does.</summary>
        public CustomSprite(string filename, SizeF size, PointF position, Color color, float rotation, bool centered)
            : base(File.Exists(filename) ? filename : throw new FileNotFoundException(filename), size, position, color, rotation) { }
    }

    public class TextElement
    {
        readonly string caption;
        readonly PointF position;

        /// <summary>
        /// Scale, color, font and alignment are ignored and never reach the recorded draw, while
        /// the real TextElement draws with all of them.
        /// </summary>
        public TextElement(string caption, PointF position, float scale, Color color, Font font, Alignment alignment)
        {
            this.caption = caption;
            this.position = position;
        }

        public void Draw() => Host.Draw(string.Format(CultureInfo.InvariantCulture, "text \"{0}\" at {1},{2}", caption, position.X, position.Y));
    }
}
