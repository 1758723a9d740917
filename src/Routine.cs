/*
 * Static helpers for the program: a yes/no prompt, forgiving conversions from text, pixel
 * measurement of text, buttons sized to their caption, XML reads and right padding. The conversion
 * methods catch every exception and return false, zero or a default date instead. A caller
 * therefore cannot tell bad input from a real zero or false. Text is measured on a throwaway 1x1
 * bitmap, and CreerBouton uses that measurement to size any button whose width or height is not
 * given.
 */
namespace TORRIZO
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Xml;

    internal class Routine
    {
        /// <summary>
        /// Returns true only when the user clicks Yes, and Yes is the default button, so pressing
        /// Enter also answers yes.
        /// </summary>
        public static bool OuiNon(string Titre, string Texte)
        {
            return (MessageBox.Show(Texte, Titre, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes);
        }

        /// <summary>
        /// Any text that cannot be converted yields new DateTime(), that is 1 January 0001 at
        /// midnight, which is indistinguishable from a parsed value of that date.
        /// </summary>
        public static DateTime DateHeure(string Valeur)
        {
            DateTime time;
            try
            {
                time = Convert.ToDateTime(Valeur);
            }
            catch
            {
                time = new DateTime();
            }
            return time;
        }

        public static bool Booleen(string Valeur)
        {
            try
            {
                return Convert.ToBoolean(Valeur);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Text outside 0 to 255, such as "300", overflows and is caught, so it returns 0 like any
        /// other bad input.
        /// </summary>
        public static byte Octet(string Valeur)
        {
            try
            {
                return Convert.ToByte(Valeur);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// This one parses with int.Parse rather than Convert, but null, malformed and out-of-range
        /// text all end in the catch and give 0.
        /// </summary>
        public static int Entier(string Valeur)
        {
            try
            {
                return int.Parse(Valeur);
            }
            catch
            {
                return 0;
            }
        }

        public static short Entier16(string Valeur)
        {
            try
            {
                return Convert.ToInt16(Valeur);
            }
            catch
            {
                return 0;
            }
        }

        public static int Entier32(string Valeur)
        {
            try
            {
                return Convert.ToInt32(Valeur);
            }
            catch
            {
                return 0;
            }
        }

        public static long Entier64(string Valeur)
        {
            try
            {
                return Convert.ToInt64(Valeur);
            }
            catch
            {
                return 0L;
            }
        }

        /// <summary>
        /// Parses with the current culture, whereas FormatDouble writes invariant text, so a value
        /// written there may read back differently under another culture's decimal separator.
        /// </summary>
        public static double Double(string Valeur)
        {
            try
            {
                return Convert.ToDouble(Valeur);
            }
            catch
            {
                return 0.0;
            }
        }

        public static bool IsDouble(string Valeur)
        {
            bool result;
            try
            {
                double.Parse(Valeur);
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Tests against the range of long, so "3000000000" counts as an integer even though Entier
        /// and Entier32 return 0 for it.
        /// </summary>
        public static bool IsEntier(string Valeur)
        {
            bool result;
            try
            {
                long.Parse(Valeur);
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Always two decimals with a dot and no grouping, e.g. 3.14159 gives "3.14" and 1234.5
        /// gives "1234.50".
        /// </summary>
        public static string FormatDouble(double Valeur)
        {
            return Valeur.ToString("F2", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The float width is truncated, not rounded, e.g. a measured 47.8 returns 47.
        /// </summary>
        public static int TailleTexteEnPixel(string Chaine, Font Police)
        {
            Bitmap bitmap = new Bitmap(1, 1);
            Graphics graphics = Graphics.FromImage(bitmap);
            try
            {
                return (int) graphics.MeasureString(Chaine, Police).Width;
            }
            finally
            {
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                bitmap.Dispose();
            }
        }

        public static int HauteurTexteEnPixel(string Chaine, Font Police)
        {
            Bitmap bitmap = new Bitmap(1, 1);
            Graphics graphics = Graphics.FromImage(bitmap);
            try
            {
                return (int) graphics.MeasureString(Chaine, Police).Height;
            }
            finally
            {
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                bitmap.Dispose();
            }
        }
        
        /// <summary>
        /// The button is added to Parent before it is styled. An empty FontName or a size of 0
        /// keeps the button's own face or size, and the font is only replaced when a name or a
        /// positive size is given. A width or height of 0 or less is taken from the measured
        /// caption, the height gaining 5 pixels, e.g. a caption 18.6 pixels tall gives 23.
        /// </summary>
        public static Button CreerBouton(Control.ControlCollection Parent, string Texte, int Top, int Left, int Largeur, int Hauteur, string FontName, float TaillePolice)
        {
            string name = "";
            float emSize = 0f;
            Button button = new Button();
            Parent.Add(button);
            button.Text = Texte;
            button.Top = Top;
            button.Left = Left;
            if (FontName == "")
            {
                name = button.Font.Name;
            }
            else
            {
                name = FontName;
            }
            if (TaillePolice == 0f)
            {
                emSize = button.Font.Size;
            }
            else
            {
                emSize = TaillePolice;
            }
            if ((FontName != "") || (TaillePolice > 0f))
            {
                button.Font = ChangeFont(name, emSize);
            }
            if (Largeur > 0)
            {
                button.Width = Largeur;
            }
            else
            {
                button.Width = TailleTexteEnPixel(button.Text, button.Font);
            }
            if (Hauteur > 0)
            {
                button.Height = Hauteur;
            }
            else
            {
                button.Height = HauteurTexteEnPixel(button.Text, button.Font) + 5;
            }
            return button;
        }

        public static Font ChangeFont(string Nom, float Taille)
        {
            return new Font(Nom, Taille, FontStyle.Regular);
        }

        /// <summary>
        /// Node itself is dereferenced without a check; only a missing attribute is turned into an
        /// empty string.
        /// </summary>
        public static string NodeAttributes(XmlNode Node, string NomAttribut)
        {
            XmlAttribute attribute = Node.Attributes[NomAttribut];
            if (attribute != null)
            {
                return attribute.InnerText;
            }
            return "";
        }

        public static string NodeText(XmlNode Node)
        {
            if (Node != null)
            {
                return Node.InnerText;
            }
            return "";
        }

        /// <summary>
        /// Pads with spaces on the right up to Largeur; a longer string is returned whole, not cut.
        /// </summary>
        public static string JustifieD(string chaine, int Largeur)
        {
            return chaine.PadRight(Largeur);
        }
    }
}
