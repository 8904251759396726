/*
 * Turns an ASP.NET WebControls Style into CSS text and copies that text into a CssStyleCollection.
 * StyleToString appends one "name:value;" rule per set property in a fixed order: background and
 * text color, border, font size, weight, style, family, text decoration, height and width. Unset
 * properties add nothing, so a default Style gives an empty string. StyleToCollection parses that
 * string back into name and value pairs, and ColorToHexString supplies the values for both color
 * rules and for the border color.
 */
using System;
using System.Text;
using System.Collections;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Utils
{
    internal class StyleHelper
    {
        /// <summary>
        /// Indexed by a 4-bit value from 0 to 15 to give its uppercase hex digit.
        /// </summary>
        private static char[] hexDigits = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

        public StyleHelper()
        {
        }

        /// <summary>
        /// A partir do objeto style é gerado o código css que equivalente as propriedades
        /// deste objeto. Ex: background-color:white; font-color:blue, ....
        /// </summary>
        /// <param name="s">objeto style base para criação da string css</param>
        /// <returns>string css</returns>
        public static string StyleToString(Style s)
        {
            StringBuilder sb = new StringBuilder();

            if (s.BackColor != System.Drawing.Color.Empty)
                sb.Append("background-color:" + ColorToHexString(s.BackColor) + ";");

            if (s.ForeColor != System.Drawing.Color.Empty)
                sb.Append("color:" + ColorToHexString(s.ForeColor) + ";");


            #region border
            // Color and style start as black and solid, so the combined border rule depends only
            // on a width being set; a width alone gives, for example, "border:black 1px solid;".
            string strBorderColor = "black", strBorderWidth = "", strBorderStyle = "solid";

            if (s.BorderColor != System.Drawing.Color.Empty)
                strBorderColor = ColorToHexString(s.BorderColor);

            if (s.BorderStyle != BorderStyle.NotSet)
                strBorderStyle = s.BorderStyle.ToString();

            if (s.BorderWidth != Unit.Empty)
                strBorderWidth = s.BorderWidth.ToString();

            if (strBorderColor != "" && strBorderWidth != "" && strBorderStyle != "")
                sb.Append("border:" + strBorderColor + " " + strBorderWidth + " " + strBorderStyle + ";");
            #endregion

            FontInfo f = s.Font;

            //font-size
            if (f.Size != FontUnit.Empty)
                sb.Append("font-size:" + s.Font.Size.ToString() + ";");

            //font-weight
            if (f.Bold)
                sb.Append("font-weight:Bold;");

            //font-style
            if (f.Italic)
                sb.Append("font-style:Italic;");


            #region for font-family
            ArrayList fNames = new ArrayList();

            // Name comes first, then each entry of Names, and all are joined with ", " into a
            // single font-family rule.
            if (f.Name.Length != 0)
                fNames.Add(f.Name);

            foreach (string item in f.Names)
                fNames.Add(item);

            if (fNames.Count > 0)
            {
                string strFontFamilys = "";
                for (int i = 0; i < fNames.Count; i++)
                {
                    if (i == 0)
                        strFontFamilys = fNames[i].ToString();
                    else
                        strFontFamilys += ", " + fNames[i].ToString();
                }
                sb.Append("font-family:" + strFontFamilys + ";");
            }
            #endregion

            #region for text-decoration
            ArrayList listTextDec = new ArrayList();

            // Flags are collected in the order underline, overline, line-through and joined by
            // spaces; underline plus strikeout gives "text-decoration:underline line-through;".
            if (s.Font.Underline)
                listTextDec.Add("underline");
            if (f.Overline)
                listTextDec.Add("overline");
            if (f.Strikeout)
                listTextDec.Add("line-through");

            if (listTextDec.Count > 0)
            {
                string strTextDec = "";
                for (int i = 0; i < listTextDec.Count; i++)
                {
                    if (i == 0)
                        strTextDec = listTextDec[i].ToString();
                    else
                        strTextDec += " " + listTextDec[i].ToString();
                }
                sb.Append("text-decoration:" + strTextDec + ";");
            }
            #endregion

            if (!s.Height.IsEmpty)
                sb.Append("height:" + s.Height.ToString() + ";");

            if (!s.Width.IsEmpty)
                sb.Append("width:" + s.Width.ToString() + ";");


            return sb.ToString();
        }

        public static void StyleToCollection(Style source, CssStyleCollection destination)
        {
            // Splits on ';' and then on ':', keeping only pieces with exactly two parts, so the
            // empty piece after the final ';' is dropped, as is any rule whose value itself holds
            // a colon.
            string styleItens = StyleToString(source);
            string[] listItens = styleItens.Split(';');
            foreach (String item in listItens)
            {
                String[] splitItem = item.Split(':');

                if (splitItem.Length == 2)
                    destination.Add(splitItem[0], splitItem[1]);
            }
        }

        /// <summary>
        ///  the string representation of color value (hexa format)
        /// </summary>
        public static string ColorToHexString(System.Drawing.Color color)
        {
            // Only red, green and blue are used and alpha is dropped. Each byte splits into its
            // high and low 4 bits: R=255, G=128, B=0 gives F and F, 8 and 0, 0 and 0, so the
            // result is "#FF8000".
            byte[] bytes = new byte[3];
            bytes[0] = color.R;
            bytes[1] = color.G;
            bytes[2] = color.B;

            char[] chars = new char[bytes.Length * 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                int b = bytes[i];
                chars[i * 2] = hexDigits[b >> 4];
                chars[i * 2 + 1] = hexDigits[b & 0xF];
            }
            return "#" + new string(chars);
        }
    }
}
