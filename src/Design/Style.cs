/*
 * Turns a theme name into one block of CSS text whose rules target classes such as .nfMainList,
 * .nfList, .nfHeadding, .nfTitle and .nfEdit. GetStyle upper-cases the requested name and walks a
 * chain of fourteen name comparisons. It returns the matching static string field after rewriting
 * each "/images/" in it to the caller's image path. The fields are the only state, and they are
 * plain static strings that are not readonly, so code in the assembly could assign one and
 * GetStyle would hand out the new text on its next call. No call order is needed, because each
 * field is set by its initializer before first use.
 */
using System;

namespace ProEdit2.Design
{
    /// <summary>
    /// Has only static members, yet the class itself is not declared static, so it can still be
    /// created with new, though an instance exposes nothing. Being internal, neither the class nor
    /// GetStyle can be reached from outside this assembly. The theme strings below are ordinary
    /// fields initialized in declaration order. None of them reads another, so reordering them
    /// leaves every value unchanged.
    /// </summary>
    internal class Style
    {
        /// <summary>
        /// Returns the CSS for the theme named by styleName, with every "/images/" in it replaced
        /// by imagePath. styleName must not be null, because ToUpperInvariant is called on it
        /// before any check. An unknown name returns an empty string rather than throwing, so
        /// callers cannot tell an unknown theme from one with no rules.
        /// </summary>
        internal static string GetStyle(string styleName, string imagePath)
        {
            // Matching is case-insensitive only because of this step: "grad_blue", "Grad_Blue" and
            // "GRAD_BLUE" all become "GRAD_BLUE" and match below. The invariant culture is used,
            // so a thread culture such as Turkish cannot turn the "i" of a name into another
            // capital than the "I" of the literals below.
            styleName = styleName.ToUpperInvariant();

            // Names are tested one at a time and the first equal one returns, so a request for
            // "prof_grey" becomes "PROF_GREY" and fails thirteen comparisons before the last
            // branch succeeds. Comparison after upper-casing is exact and ordinal, with no
            // trimming, so " blue" or "Black_And_White" falls through to the empty string. The
            // later branches upper-case a mixed-case literal on each call with the
            // culture-sensitive ToUpper, but none of those literals contains an "i". Replace is
            // case-sensitive, and only Fancy and the four Grad_ themes contain "/images/", so
            // imagePath changes nothing for the other nine.
            if (styleName == "PROFESSIONAL") return Professional.Replace("/images/", imagePath);
            else if (styleName == "FANCY") return Fancy.Replace("/images/", imagePath);
            else if (styleName == "CLUMSY") return Clumsy.Replace("/images/", imagePath);
            else if (styleName == "BLACKANDWHITE") return BlackAndWhite.Replace("/images/", imagePath);
            else if (styleName == "SHADOW") return Shadow.Replace("/images/", imagePath);
            else if (styleName == "BLUE") return Blue.Replace("/images/", imagePath);
            else if (styleName == "GRAD_BLUE") return Grad_Blue.Replace("/images/", imagePath);
            else if (styleName == "Grad_Cream".ToUpper()) return Grad_Cream.Replace("/images/", imagePath);
            else if (styleName == "Grad_Metal".ToUpper()) return Grad_Metal.Replace("/images/", imagePath);
            else if (styleName == "Grad_MSBlue".ToUpper()) return Grad_MSBlue.Replace("/images/", imagePath);
            else if (styleName == "Mark_3DFunky".ToUpper()) return Mark_3DFunky.Replace("/images/", imagePath);
            else if (styleName == "Mark_MarGreyCream".ToUpper()) return Mark_MarGreyCream.Replace("/images/", imagePath);
            else if (styleName == "Prof_GreenBlue".ToUpper()) return Prof_GreenBlue.Replace("/images/", imagePath);
            else if (styleName == "Prof_Grey".ToUpper()) return Prof_Grey.Replace("/images/", imagePath);                
                        
            else return "";
        }

        /// <summary>
        /// Headings use white bold text on #7070A4, titles use #000084, rows get #EEEEEE, and
        /// anchors carrying nfRow2 get Gainsboro. The .nfRow and a.nfRow2 rules appear twice with
        /// identical declarations. With equal selectors the later copy is the one a browser
        /// applies, so a color edited only in the first copy will not show. Error and normal titles
        /// share the #000084 fill and differ in size, 10px against 14px, and in text color, red
        /// against white. No "/images/" occurs in this text, so GetStyle returns it unchanged
        /// whatever imagePath holds.
        /// </summary>
        internal static string Professional = ".nfMainList{" +
                "background-color:White;" +
                "border-color:#999999;" +
                "border-width:1px;" +
                "border-style:None;" +
                "border-collapse:collapse;" +
                "border-spacing:0;" +
                "padding:3;" +
                "font-family:Verdana;" +
                "font-size:10px;" +
                "}" +
                ".nfList{" +
                "border-spacing:0;" +
                "padding:3;" +
                "}" +
                ".nfHeadding{" +
                "color:White;" +
                "background-color:#7070A4;" +
                "font-weight:bold;" +
                "}" +
                ".nfLinkField{" +
                "color:Black;" +
                "text-decoration:None;" +
                "font-weight:normal;" +
                "}" +
                ".nfRow{" +
                "color:Black;" +
                "background-color:#EEEEEE;" +
                "}" +
                "a.nfRow2{" +
                "color:Black;" +
                "background-color:Gainsboro;" +
                "}" +
                ".nfMainEdit{" +
                "background-color:White;" +
                "border-color:#999999;" +
                "border-width:1px;" +
                "border-style:None;" +
                "border-collapse:collapse;" +
                "border-spacing:0;" +
                "padding:3;" +
                "}" +
                ".nfEdit{" +
                "border-spacing:0;" +
                "padding:3;" +
                "}" +
                ".nfErrorTitle{" +
                "font-size:10px;" +
                "color:red;" +
                "background-color:#000084;" +
                "font-weight:bold;" +
                "}" +
                ".nfTitle{" +
                "font-size:14px;" +
                "color:White;" +
                "background-color:#000084;" +
                "font-weight:bold;" +
                "}" +
                ".nfRow{" +
                "color:Black;" +
                "background-color:#EEEEEE;" +
                "}" +
                "a.nfRow2{" +
                "color:Black;" +
                "background-color:Gainsboro;" +
                "}";

        /// <summary>
        /// Two rules, .nfErrorTitle and .nfTitle, draw bg.gif as a vertically repeated background,
        /// so this is one of the themes GetStyle rewrites. With imagePath "/site/img/", each
        /// url(/images/bg.gif) becomes url(/site/img/bg.gif). The trailing slash belongs to the
        /// replaced text, so an imagePath of "/site/img" without its slash yields
        /// url(/site/imgbg.gif). .nfMainList and .nfMainEdit each declare border-style twice, Solid
        /// then groove. The later declaration in a rule is the one a browser applies, so groove is
        /// in effect. Rows take #ADDEE7, and only anchors with class nfRow2 take #8DDEE7.
        /// </summary>
        internal static string Fancy =
                ".nfMainList{" +
                "border-width:1px;" +
                "border-style:Solid;" +
                "border-collapse:collapse;" +

                "border-style:groove;" +
                "border-color:Navy;" +
                "}"
                + ".nfList{"
                + "font-family:Verdana;" +
                "font-size:10px;" +
                "padding:3;" +
                "}" +
                ".nfHeadding{" +
                "font-weight:bold;" +
                "color:Black;" +
                "text-decoration:none;" +
                "}" +
                ".nfNewRecord{" +
                "color:Black;" +
                "text-decoration:none;" +
                "}" +
                ".nfLinkField{" +
                "color:Black;" +
                "text-decoration:none;" +
                "}" +

                ".nfRow{" +
                "background-color:#ADDEE7;" +
                "}" +
                "a.nfRow2{" +
                "background-color:#8DDEE7;" +
                "}" +

                ".nfEdit{" +
                "color:black;" +
                "background-color:#D0E0D0;" +
                "}" +
                ".nfMainEdit{" +
                "border-width:1px;" +
                    "border-style:Solid;" +
                    "border-collapse:collapse;" +

                    "border-style:groove;" +
                    "border-color:Navy;" +

                "color:Black;" +
                "background-color:#CCCCCC;" +
                "font-family:Verdana;" +
                "font-size:10px;" +

                "}" +
                ".nfErrorTitle{" +
                 "background-image:url(/images/bg.gif);" +
                "background-repeat:repeat-y;" +
                "font-size:10px;" +
                "font-weight:bold;" +
                "color:red;" +
                "letter-spacing:10px;" +
                "padding:6;" +

                "}" +
                ".nfTitle{" +
                 "background-image:url(/images/bg.gif);" +
                "background-repeat:repeat-y;" +
                "font-size:14px;" +
                "font-weight:bold;" +
                "color:white;" +
                "letter-spacing:10px;" +
                "padding:6;" +

                "}";

        /// <summary>
        /// Sets the list and edit containers on a yellowgreen background with 10px padding and a
        /// gray drop shadow offset 5px right and 5px down. That shadow comes from a filter
        /// declaration with a DXImageTransform value, which only older Internet Explorer
        /// understands. Other browsers drop that one declaration and keep the rest of the rule.
        /// .nfHeadding and .nfLinkField are present with empty bodies, so those elements keep their
        /// inherited or default look. No nfRow2 rule exists, so all rows share the yellowgreen of
        /// .nfRow. Both titles are centered, and only the error title sets a text color.
        /// </summary>
        internal static string Clumsy =
            ".nfMainList{" +
                "padding:10px;" +
                "background:yellowgreen;" +
                "filter:progid:DXImageTransform.Microsoft.dropshadow(OffX=5,OffY=5,Color='gray',Positive='true');" +
                "}" +
            ".nfList{" +
                "border-width:0px;" +
                "border-style:none;" +
                "font:bold13pxverdana;" +
                "}" +
            ".nfHeadding{" +
                "}" +
            ".nfLinkField{" +
                "}" +
            ".nfRow{" +
                "background:yellowgreen;" +
                "}" +
            ".nfMainEdit{" +
                "padding:10px;" +
                "background:yellowgreen;" +
                "filter:progid:DXImageTransform.Microsoft.dropshadow(OffX=5,OffY=5,Color='gray',Positive='true');" +
                "}" +
            ".nfEdit{" +
                "border-width:0px;" +
                "border-style:none;" +
                "font:bold13pxverdana;" +
                "}" +
            ".nfErrorTitle{" +
                "color:red;" +
                "font-size:10px;" +
                "text-align:center;" +
                "}" +
            ".nfTitle{" +
                "font-size:14px;" +
                "text-align:center;" +
                "}";
        /// <summary>
        /// List and edit containers share one look, a #CCCCCC fill with a 3px solid #999999 border,
        /// and headings and both titles are drawn on black. The .nfRow and a.nfRow2 rules are
        /// present but empty, so this theme gives alternating rows no colors to tell them apart.
        /// The title and error title carry the same padding and margin values and differ in size,
        /// 14px against 10px, and in text color, white against red. GetStyle reaches this field
        /// only for "BLACKANDWHITE" in any letter case, written as one word with no separators.
        /// </summary>
        internal static string BlackAndWhite =
            ".nfMainList{" +
            "color:Black;" +
            "background-color:#CCCCCC;" +
            "border-color:#999999;" +
            "border-width:3px;" +
            "border-style:Solid;" +
            "}" +
           ".nfList{" +
            "font-family:Verdana;" +
            "font-size:10px;" +
            "padding:4;" +
            "margin:2;" +
            "}" +
            ".nfLinkField{" +
            "text-decoration:none;" +
            "color:Black;" +
            "}" +
            ".nfHeadding{" +
            "color:White;" +
            "background-color:Black;" +
            "font-weight:bold;" +
            "}" +
            ".nfRow{" +
            "}" +
            "a.nfRow2{" +
            "}" +
            ".nfEdit{" +
            "color:black;" +
            "background-color:#D0E0D0;" +
            "}" +
            ".nfMainEdit{" +
            "color:Black;" +
            "background-color:#CCCCCC;" +
            "border-color:#999999;" +
            "border-width:3px;" +
            "border-style:Solid;" +
            "font-family:Verdana;" +
            "font-size:10px;" +
            "}" +
            ".nfErrorTitle{" +
            "font-size:10px;" +
            "font-weight:bold;" +
            "color:red;" +
            "background-color:Black;" +
            "padding:6;" +
            "margin:2;" +
            "}" +
            ".nfTitle{" +
            "font-size:14px;" +
            "font-weight:bold;" +
            "color:white;" +
            "background-color:Black;" +
            "padding:6;" +
            "margin:2;" +
            "}";
        /// <summary>
        /// Gives the list container a white background, 10px padding and the same gray
        /// DXImageTransform drop shadow as Clumsy. The .nfMainEdit rule is empty, so edit
        /// containers get no shadow or padding from this theme. Rows alternate between white on
        /// .nfRow and #FFFFBC on .nfRow2. The .nfRow2 selector is not tied to an element type,
        /// unlike the a.nfRow2 of several other themes, so it colors any element with that class.
        /// Headings, list cells and edit cells share the #FFFFBC fill, and both titles sit centered
        /// on #DFDF9C with 5px padding.
        /// </summary>
        internal static string Shadow =
            ".nfList{" +
            "font-family:TrebuchetMS;" +
            "font-size:10px;" +
            "background-color:#FFFFBC;" +
            "}" +
            ".nfMainList{" +
            "padding:10px;" +
            "background:white;" +
            "filter:progid:DXImageTransform.Microsoft.dropshadow(OffX=5,OffY=5,Color='gray',Positive='true');" +
            "}" +
            ".nfHeadding{" +
            "text-decoration:none;" +
            "background-color:#FFFFBC;" +
            "}" +
            ".nfLinkField{" +
            "text-decoration:none;" +
            "}" +
            ".nfNewRecord{" +
            "background-color:White;" +
            "}" +
            ".nfRow{" +
            "background-color:White;" +
            "}" +
            ".nfRow2{" +
            "background-color:#FFFFBC;" +
            "}" +
            ".nfEdit{" +
            "font-family:TrebuchetMS;" +
            "font-size:10px;" +
            "background-color:#FFFFBC;" +
            "}" +
            ".nfMainEdit{" +
            "}" +
            ".nfErrorTitle{" +
            "color:red;" +
            "font-size:10px;" +
            "font-weight:bold;" +
            "text-align:center;" +
            "padding:5px;" +
            "background-color:#DFDF9C;" +
            "}" +
            ".nfTitle{" +
            "font-size:14px;" +
            "font-weight:bold;" +
            "text-align:center;" +
            "padding:5px;" +
            "background-color:#DFDF9C;" +
            "}";
        /// <summary>
        /// Builds everything from one accent color, #238DCC, drawn as 1px lines. List cells and
        /// rows carry 1px top and bottom borders with 0px sides, which gives horizontal rules
        /// between entries, and .nfEditRow reverses this with 1px left and right borders only. Each
        /// row class is matched by two selectors: tr.nfRow (#EFF8FB) and tr.nfRow2 (white) set the
        /// fill, while plain .nfRow and .nfRow2 add the borders and black text, so a table row with
        /// the class gets both. .nfErrorTitle and .nfTitle each declare background-color twice, and
        /// a browser applies the later #F5F8FB, not #91C5E5.
        /// </summary>
        internal static string Blue =
            ".nfEditField " +
            "{" +
                "font-family:Verdana;" +
                "font-size:10px;" +
                "color:black;" +
            "}" +
            " .nfList " +
            "{" +
                "border-bottom: 1px solid #238DCC;" +
                "border-top: 1px solid #238DCC;" +
                "border-right: 0px solid #238DCC;" +
                "border-left: 0px solid #238DCC;" +
                "border-spacing:0;" +
                "padding:3;" +
            "}" +
            ".nfMainList{" +
                "border: 1px solid #238DCC;" +
                "border-collapse:collapse;" +
                "border-spacing:0;" +
                "padding:3;" +
                "font-family:Verdana;" +
                "font-size:10px;" +
            "}" +
             ".nfHeadding{" +
                "background-color: #91C5E5;" +
                "color: #FFFFFF;" +
                "font-weight:bold;" +
             "}" +
             ".nfLinkField{" +
                "color:#000000;" +
                "text-decoration:None;" +
                "font-weight:normal;" +
             "}" +
             "tr.nfRow{" +
                "background-color:#EFF8FB;" +
             "}" +
             "tr.nfRow2{" +
                "background-color:#FFFFFF;" +
             "}" +
            ".nfRow{" +
                "border-bottom: 1px solid #238DCC;" +
                "border-top: 1px solid #238DCC;" +
                "border-right: 0px solid #238DCC;" +
                "border-left: 0px solid #238DCC;" +
                "color:#000000;" +
            "}" +
            ".nfRow2{" +
                "border-bottom: 1px solid #238DCC;" +
                "border-top: 1px solid #238DCC;" +
                "border-right: 0px solid #238DCC;" +
                "border-left: 0px solid #238DCC;" +
                "color:#000000;" +
            "}" +
             "a.nfRow2{" +
                "color:#000000;" +
             "}" +
             ".nfEdit{" +

                "border-top: 1px solid #238DCC;" +
                "border-bottom: 1px solid #238DCC;" +
                "border-left: 0px solid #238DCC;" +
                "border-right: 0px solid #238DCC;" +
                "border-collapse:collapse;" +
                "border-spacing:0;" +
                "padding:3;" +
                
                "background-color: #FFFFFF;" +
                
                
              "}" +
              ".nfMainEdit{" +
                "background-color:#F5F8FB;" +
                "border: 1px solid #238DCC;" +
                "border-collapse:collapse;" +
                "border-spacing:0;" +
                "padding:3;" +
              "}" +
               ".nfEditRow{" +
                "border-top: 0px solid #238DCC;" +
                "border-bottom: 0px solid #238DCC;" +
                "border-left: 1px solid #238DCC;" +
                "border-right: 1px solid #238DCC;" +
                "border-collapse:collapse;" +
                "border-spacing:0;" +
                "padding:3;" +
             "}" +
            ".nfErrorTitle{" +
                "border-top: 0px solid #238DCC;" +
                "border-bottom: 1px solid #238DCC;" +
                "border-left: 0px solid #238DCC;" +
                "border-right: 0px solid #238DCC;" +
                "background-color: #91C5E5;" +
                "font-size:10px;" +
                "font-family:Verdana;" +
                "color:#FF0000;" +
                "background-color: #F5F8FB;" +
                "font-weight:bold;" +
            "}" +
             ".nfTitle{" +
                "border-top: 0px solid #238DCC;" +
                "border-bottom: 1px solid #238DCC;" +
                "border-left: 0px solid #238DCC;" +
                "border-right: 0px solid #238DCC;" +
                "background-color: #91C5E5;" +
                "font-size:14px;" +
                "font-family:Verdana;" +
                "color:#238DCC;" +
                "background-color: #F5F8FB;" +
                "font-weight:bold;" +
             "}" +
             ".nfNewRecord{" +
                "border: 0px solid #238DCC;" +
             "}";

        /// <summary>
        /// Four rules draw gradient images, so GetStyle's path rewrite matters here.
        /// Grad_BlueWhite.gif repeats down .nfMainList, .nfEditMain and .nfEdit, and
        /// Grad_WhiteBlue.gif is pinned to the right of .nfTitle. With imagePath "/res/",
        /// url(/images/Grad_BlueWhite.gif) becomes url(/res/Grad_BlueWhite.gif). This theme names
        /// its edit container rule .nfEditMain, while Professional through Blue use .nfMainEdit, so
        /// which rule reaches an edit container depends on the class its markup carries. The
        /// a:link, a:visited and a:active selectors have no class, so they restyle every link on a
        /// page that includes this CSS.
        /// </summary>
        internal static string Grad_Blue =
            ".nfMainList" +
            "{" +
            "\tbackground-image: url(/images/Grad_BlueWhite.gif);" +
            "\tbackground-repeat: repeat-y; " +
            "\tbackground-color:#FFFFFF;" +
            "\tborder-color:#666666;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +
            "\tcolor: #333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t\t" +
            "}" +
            ".nfList {" +
            "\tborder-spacing:0;" +
            "\tborder-color:#999999;" +
            "\t\tpadding:3;" +
            "\tcolor: #333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "}" +
            ".nfEditRow" +
            "{" +
            "\tborder-color:#FF0000;" +
            "}" +
            ".nfEditMain" +
            "{" +
            "\tbackground-image: url(/images/Grad_BlueWhite.gif);" +
            "\tbackground-repeat: repeat-y; " +
            "\tborder-color:#FF0000;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t" +
            "}" +
            ".nfEdit" +
            "{" +
            "\tbackground-image: url(/images/Grad_BlueWhite.gif);" +
            "\tbackground-repeat: repeat-y; " +
            "\tborder-color:#FF0000;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "}" +
            ".nfEditField " +
            "{" +
            "\tbackground-color:#EBEBEB;" +
            "\tborder-width:1px;" +
            "\tborder-collapse:collapse;" +
            "\tfont-variant: normal;" +
            "\t\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tcolor: #333333;" +
            "}" +
            ".nfRow" +
            "{" +
            "" +
            "}" +
            ".nfRow2" +
            ""+
            "{" +
            "" +
            "}" +
            ".nfTitle{" +
            "\tbackground-image: url(/images/Grad_WhiteBlue.gif);" +
            "\tbackground-position: right; " +
            "\t\tbackground-repeat: repeat-y; " +
            "\tbackground-color:#FFFFFF;" +
            "\t\t\t" +
            "\tcolor:#666666;" +
            "\tfont-weight:bold;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:14px;" +
            "\t\t" +
            "}" +
            ".nfHeadding{" +
            "\tcolor:#336699;" +
            "\tbackground-color:#EAECEA;" +
            "\tfont-weight:bold;" +
            "}" +
            ".nfLinkField{" +
            "\tcolor:#FFFFFF;" +
            "\tbackground-color:#999999;" +
            "\tfont-weight:bold;" +
            "}" +
            "a:link    { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #336699; text-decoration: none;}" +
            "a:visited { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #336699;\r\n" +
            "text-decoration: none;}" +
            "a:active  { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #336699; text-decoration: none;}" +
            ".nfSelected{" +
            "\tcolor:#666666;" +
            "\tfont-family:Verdana;" +
            "\tfont-weight:bold;" +
            "\tfont-size:10px;" +
            "\t" +
            "}" +
            ".nfUnSelected{" +
            "\tcolor:#333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t" +
            "}";
        /// <summary>
        /// Only .nfMainList draws an image, Grad_GreenyGrey.gif repeated vertically over a #C5C7BC
        /// fill, so this theme has a single "/images/" for GetStyle to rewrite. .nfTitle uses a
        /// flat #94968A instead of a gradient. Edit cells sit on #E6E3D4 with fields on #EDEDEC,
        /// and headings reuse the list's #C5C7BC fill with white text. .nfEditRow, .nfRow and
        /// .nfRow2 are declared with empty bodies, so rows get no alternating color. The unscoped
        /// a:link, a:visited and a:active rules use the title color #94968A and apply to every link
        /// on the page.
        /// </summary>
        internal static string Grad_Cream =
            ".nfMainList" +
            "{" +
            "\tbackground-image: url(/images/Grad_GreenyGrey.gif);" +
            "\tbackground-repeat: repeat-y; " +
            "\tbackground-color:#C5C7BC;" +
            "\tborder-color:#666666;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +
            "\tcolor: #333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t\t" +
            "}" +
            ".nfList {" +
            "\tborder-spacing:0;" +
            "\tborder-color:#999999;" +
            "\t\tpadding:3;" +
            "\tcolor: #333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "}" +
            ".nfEditMain" +
            "{" +
            "\tborder-color:#666666;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t" +
            "}" +
            ".nfEdit" +
            "{" +
            "\tbackground-color:#E6E3D4;" +
            "\tborder-color:#FF0000;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "}" +
            ".nfEditField " +
            "{" +
            "\tbackground-color:#EDEDEC;" +
            "\tborder-width:1px;" +
            "\tborder-collapse:collapse;" +
            "\tfont-variant: normal;" +
            "\t\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tfont-weight:500;" +
            "\tcolor: #333333;" +
            "}" +
            ".nfEditRow" +
            "{" +
            "" +
            "}" +
            ".nfRow" +
            "{" +
            "" +
            "}" +
            ".nfRow2" +
            ""+
            "{" +
            "" +
            "}" +
            ".nfTitle{" +
            "\t\tbackground-color:#94968A;" +
            "\t\t\t" +
            "\tcolor:#FFFFFF;" +
            "\tfont-weight:bold;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:14px;" +
            "\t\tborder-spacing:0;" +
            "\tpadding:3;" +
            "\t" +
            "}" +
            ".nfHeadding{" +
            "\tcolor:#ffffff;" +
            "\tbackground-color:#C5C7BC;" +
            "\tfont-weight:bold;" +
            "}" +
            ".nfLinkField{" +
            "\tcolor:#FFFFFF;" +
            "\tbackground-color:#999999;" +
            "\tfont-weight:bold;" +
            "}" +
            "a:link    { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #94968A; text-decoration: none;}" +
            "a:visited { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #94968A; text-decoration: none;}" +
            "a:active  { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #94968A; text-decoration: none;}\r\n" +
            ".nfSelected{" +
            "\tcolor:#666666;" +
            "\tfont-family:Verdana;" +
            "\tfont-weight:bold;" +
            "\tfont-size:10px;" +
            "\t" +
            "}" +
            ".nfUnSelected{" +
            "\tcolor:#333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t" +
            "}";
        /// <summary>
        /// Repeats a raised-edge frame on .nfMainList, .nfEditMain, .nfTitle and .nfHeadding: 1px
        /// #CCCCCC on top and left, 1px #808080 on right and bottom, with 3px left padding and 2px
        /// top and bottom padding. Three url(/images/...) references are rewritten by GetStyle.
        /// Grad_MetalV.gif repeats down .nfMainList and .nfEdit, and Grad_Metal.gif repeats across
        /// .nfTitle. .nfEditRow is declared twice, both times empty. The "\r\n" piece inside
        /// .nfTitle only puts a line break between two declarations, which CSS reads as whitespace.
        /// Link colors reuse Grad_Cream's #94968A.
        /// </summary>
        internal static string Grad_Metal =
           ".nfMainList" +
            "{" +
            "\tbackground-image: url(/images/Grad_MetalV.gif);" +
            "\tbackground-repeat: repeat-y; " +
            "\tbackground-color:#7A9FBA;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tborder-top: 1px solid #CCCCCC;" +
            "\tborder-left: 1px solid #CCCCCC;" +
            "\tborder-right: #808080 1px solid;" +
            "\tborder-bottom: #808080 1px solid;" +
            "\tpadding-left:3px;" +
            "\tpadding-top:2px;" +
            "\tpadding-bottom:2px;" +
            "\t\t" +
            "}" +
            ".nfList {" +
            "\tcolor: #000000;" +
            "\t\tborder-color:#FFFFCC;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:1;" +
            "\tpadding:3;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "}" +
            ".nfEditMain" +
            "{" +
            "\tbackground-color:#3366CC;" +
            "\tborder-color:#ffffff;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t" +
            "\tborder-top: 1px solid #CCCCCC;" +
            "\tborder-left: 1px solid #CCCCCC;" +
            "\tborder-right: #808080 1px solid;" +
            "\tborder-bottom: #808080 1px solid;" +
            "\tpadding-left:3px;" +
            "\tpadding-top:2px;" +
            "\tpadding-bottom:2px;" +
            "\t\t" +
            "}" +
            ".nfEdit" +
            "{" +
            "\tbackground-image: url(/images/Grad_MetalV.gif);" +
            "\tbackground-repeat: repeat-y; " +
            "\tbackground-color:#7A9FBA;" +
            "\tborder-color:#ffffff;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tcolor: #000000;" +
            "\t" +
            "}" +
            ".nfEditRow" +
            "{" +
            "" +
            "}" +
            ".nfEditField " +
            "{" +
            "\tbackground-color:#FFFFFF;" +
            "\tborder-width:1px;" +
            "\tborder-collapse:collapse;" +
            "\tfont-variant: normal;" +
            "\t\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tfont-weight:300;" +
            "\tcolor: #000000;" +
            "}" +
            ".nfEditRow" +
            "{" +
            "" +
            "}" +
            ".nfRow" +
            "{" +
            "" +
            "}" +
            ".nfRow2" +
            ""+
            "{" +
            "" +
            "}" +
            ".nfTitle{" +
            "\tbackground-image: url(/images/Grad_Metal.gif);" +
            "\tbackground-repeat: repeat-x; " +
            "\tcolor:#000000;" +
            "\tfont-weight:bold;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:14px;" +
            "\tborder-top: 1px solid #CCCCCC;" +
            "\tborder-left: 1px solid #CCCCCC;" +
            "\tborder-right: #808080 1px solid;" +
            "\tborder-bottom: #808080 1px solid;" +
            "\tpadding-left:3px;" +
            "\tpadding-top:2px;" +
            "\r\n"+

            "padding-bottom:2px;" +
            "}" +
            ".nfHeadding{" +
            "\tbackground-color:#FFFFFF;" +
            "\tcolor:#000000;" +
            "\tfont-weight:bold;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tborder-top: 1px solid #CCCCCC;" +
            "\tborder-left: 1px solid #CCCCCC;" +
            "\tborder-right: #808080 1px solid;" +
            "\tborder-bottom: #808080 1px solid;" +
            "\tpadding-left:3px;" +
            "\tpadding-top:2px;" +
            "\tpadding-bottom:2px;" +
            "\t\t" +
            "}" +
            ".nfLinkField{" +
            "\tcolor:#FFFFFF;" +
            "\tbackground-color:#999999;" +
            "\tfont-weight:bold;" +
            "}" +
            "a:link    { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #94968A; text-decoration: none;}" +
            "a:visited { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #94968A; text-decoration: none;}" +
            "a:active  { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #94968A; text-decoration: none;}" +
            ".nfSelected{" +
            "\tcolor:#666666;" +
            "\tfont-family:Verdana;" +
            "\tfont-weight:bold;" +
            "\tfont-size:10px;" +
            "\t" +
            "}" +
            ".nfUnSelected{" +
            "\tcolor:#333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t" +
            "}";
        /// <summary>
        /// Uses three different image files, more than any other theme. Grad_MSbluelight.gif
        /// repeats down .nfMainList and .nfEdit, Grad_MSblueDark.gif repeats down .nfTitle, and
        /// Grad_MSVGrey.gif repeats across .nfHeadding, each over a solid color: #6699FF, #3366CC
        /// and #EEEFF0. Replace touches only the exact "/images/" prefix, so the mixed-case file
        /// names after it pass through unchanged. .nfTitle uses 10px text, where the other Grad_
        /// titles use 14px. .nfEditRow appears twice, first with a #FF0000 border color and then
        /// empty, and an empty later rule removes nothing, so that border color still applies.
        /// </summary>
        internal static string Grad_MSBlue =
            ".nfMainList" +
            "{" +
            "\tbackground-image: url(/images/Grad_MSbluelight.gif);" +
            "\tbackground-repeat: repeat-y; " +
            "\tbackground-color:#6699FF;" +
            "\tborder-color:#ffffff;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t" +
            "}" +
            ".nfList {" +
            "\tborder-color:#ffffff;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tcolor: #336699;" +
            "\t" +
            "}" +
            ".nfEditMain" +
            "{" +
            "\tbackground-color:#3366CC;" +
            "\tborder-color:#ffffff;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t" +
            "}" +
            ".nfEdit" +
            "{" +
            "\tbackground-image: url(/images/Grad_MSbluelight.gif);" +
            "\tbackground-repeat: repeat-y; " +
            "\tbackground-color:#6699FF;" +
            "\tborder-color:#ffffff;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tcolor: #336699;" +
            "\t"+
            "}" +
            ".nfEditRow" +
            "{" +
            "\tborder-color:#FF0000;" +
            "}" +
            ".nfEditField " +
            "{" +
            "\tbackground-color:#FFFFFF;" +
            "\tborder-width:1px;" +
            "\tborder-collapse:collapse;" +
            "\tfont-variant: normal;" +
            "\t\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tfont-weight:500;" +
            "\tcolor: #666666;" +
            "}" +
            ".nfEditRow" +
            "{" +
            "" +
            "}" +
            ".nfRow" +
            "{" +
            "" +
            "}" +
            ".nfRow2" +
            ""+
            "{" +
            "" +
            "}" +
            ".nfTitle{" +
            "\tbackground-image: url(/images/Grad_MSblueDark.gif);" +
            "\tbackground-repeat: repeat-y; " +
            "\tbackground-color:#3366CC;" +
            "\tcolor:#336699;" +
            "\tfont-weight:bold;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t\t"+

            "}" +
            ".nfHeadding{" +
            "\tbackground-image: url(/images/Grad_MSVGrey.gif);" +
            "\tbackground-repeat: repeat-x; " +
            "\tcolor:#336699;" +
            "\tbackground-color:#EEEFF0;" +
            "\tfont-weight:bold;" +
            "\tborder-color:#ffffff;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "}" +
            ".nfLinkField{" +
            "\tcolor:#FFFFFF;" +
            "\r\nbackground-color:#999999;" +
            "\tfont-weight:bold;" +
            "}" +
            "a:link    { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #94968A; text-decoration: none;}" +
            "a:visited { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #94968A; text-decoration: none;}" +
            "a:active  { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #94968A; text-decoration: none;}" +
            ".nfSelected{" +
            "\tcolor:#666666;" +
            "\tfont-family:Verdana;" +
            "\tfont-weight:bold;" +
            "\tfont-size:10px;" +
            "\t" +
            "}" +
            ".nfUnSelected{" +
            "\tcolor:#333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t" +
            "}";


        /// <summary>
        /// Theme returned for "Mark_3DFunky". It has no image references. It uses the same light
        /// top-left and dark bottom-right border pairing as Grad_Metal.
        /// </summary>
        internal static string Mark_3DFunky = ".nfMainList{" +
            "\tborder-width:0px;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t"+

            "\tborder-top: 0px solid #CCCCCC;" +
            "\tborder-left: 0px solid #CCCCCC;" +
            "\t" +
            "\tborder-right: #808080 0px solid;" +
            "\tborder-bottom: #808080 0px solid;" +
            "\t}" +
            ".nfList {" +
            "\tcolor:#666666;" +
            "\tbackground-color : lavender;" +
            "\tborder-top: 1px solid #CCCCCC;" +
            "\tborder-left: 1px solid #CCCCCC;" +
            "\tborder-right: #808080 1px solid;" +
            "\tborder-bottom: #808080 1px solid;" +
            "\tpadding-left:3px;" +
            "\tpadding-top:2px;" +
            "\tpadding-bottom:2px;" +
            "\t" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t}" +
            ".nfMainEdit{" +
            "\tborder-width:0px;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tborder-top: 1px solid #FFFFFF;" +
            "\tborder-right: 1px solid #FFFFFF;" +
            "\tborder-left: 1px solid #FFFFFF;" +
            "\tborder-bottom: 1px solid #FFFFFF;" +
            "\t" +
            "\tborder-collapse: collapse;" +
            "\tpadding-left:3px;" +
            "\tpadding-top:2px;" +
            "\tpadding-bottom:2px;" +
            "\t" +
            "\tfont-weight:300;" +
            "\t" +
            "\t"+
            "}" +
            ".nfEdit{" +
            "\tcolor:#666666;" +
            "\tbackground-color : lavender;" +
            "\tborder-top: 1px solid #CCCCCC;" +
            "\tborder-left: 1px solid #CCCCCC;" +
            "\tborder-right: #808080 1px solid;" +
            "\tborder-bottom: #808080 1px solid;" +
            "\tpadding-left:3px;" +
            "\tpadding-top:2px;" +
            "\tpadding-bottom:2px;" +
            "\t" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t" +
            "\tfont-weight:300;" +
            "\t}" +
            ".nfEditField {" +
            "\tfont-weight:300;" +
            "\tborder-top: 1px solid #cccccc;" +
            "\tborder-left: 1px solid #cccccc;" +
            "\tborder-right: 1px solid #C3BFBF;" +
            "\tborder-bottom: 1px solid #C3BFBF;" +
            "\tfont-variant: normal;" +
            "\t\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tcolor: #333333;" +
            "\tborder-collapse: collapse;" +
            "}" +
            ".nfRow{" +
            "\tcolor:#000000;" +
            "\tbackground-color:#CCCCFF;" +
            "\tfont-size:10px;" +
            "}\r\n" +
            ".nfTitle{" +
            "\tcolor:#000000;" +
            "\tbackground-color: #CCCCFF;" +
            "\tfont-weight:500; " +
            "\tfont-family:Verdana;" +
            "\tfont-size:14px;" +
            "\t"+

            "\tpadding:2px;" +
            "\tborder-top: 1px solid #CCCCCC;" +
            "\tborder-left: 1px solid #CCCCCC;" +
            "\tborder-bottom: 1px solid #808080;" +
            "\tborder-right: 1px solid #808080;" +
            "\tborder-collapse: collapse;" +
            "}" +
            ".nfHeadding{" +
            "\tcolor:#CCCCCC;" +
            "\tfont-weight:500; " +
            "\tbackground-color : #D5E3E9;" +
            "\tborder-top: 1px solid #CCCCCC;" +
            "\tborder-left: 1px solid #CCCCCC;" +
            "\tborder-right: #808080 1px solid;" +
            "\tborder-bottom: #808080 1px solid;" +
            "\tpadding-left:3px;" +
            "\tpadding-top:2px;" +
            "\tpadding-bottom:2px;" +
           "\t\tborder-collapse: collapse;" +


            "}" +
            ".nfLinkField{" +
            "\tcolor:#FFFFFF;" +
            "\tbackground-color:#999999;" +
            "\tfont-weight:bold;" +
            "}" +
            
            "a:link    { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #333333; text-decoration: none;}" +
            "a:visited { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #333333; text-decoration: none;}" +
            "a:active  { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #333333; text-decoration: none;}" +

            ".nfSelected{" +
            "\tcolor:#666666;" +
            "\tfont-family:Verdana;" +
            "\tfont-weight:bold;" +
            "\tfont-size:10px;" +
            "\t" +
            "}" +
            ".nfUnSelected{" +
            "\tcolor:#333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t" +
            "}";
        /// <summary>
        /// Lays list and edit cells on #FDFDE9 with small-caps lettering. .nfEditField sets
        /// font-variant back to normal, so its elements show ordinary letters even inside a
        /// small-caps cell. .nfTitle puts white text on #CCCCFF, the same fill .nfRow uses, and
        /// .nfLinkField repeats the white-on-#999999 styling found in the Grad_ themes. The five
        /// .nfPager rules at the end have empty bodies and so change no styling. No "/images/"
        /// appears in this text, so imagePath has no effect on what GetStyle returns for this
        /// theme.
        /// </summary>
        internal static string Mark_MarGreyCream = ".nfMainList{" +
            "\tbackground-color:#;" +
            "\tborder-color:#666666;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +
            "\tcolor: #333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "}" +
            ".nfList {" +
            "\tborder-spacing:0;" +
            "\tborder-color:#999999;" +
            "\t" +
            "\tbackground-color:#FDFDE9;" +
            "\tpadding:3;" +
            "\tcolor: #333333;" +
            "\tfont-variant: small-caps;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "}" +

            ".nfMainEdit{" +
            "\tborder-width:0px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +



            "}" +
            ".nfEdit{" +
            "\tbackground-color:#FDFDE9;" +
            "\tborder-spacing:0;" +
            "\tborder-color:#999999;" +
            "\t" +
            "\tfont-weight:bold;" +
            "\tfont-variant: small-caps;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tcolor: #333333;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +
            "}" +
            ".nfEditField " +
            "{" +
            "\tborder-width:1px;" +
            "\tborder-collapse:collapse;" +
            "\tfont-variant: normal;" +
            "\t\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tcolor: #333333;" +
            "}" +
            ".nfRow{" +
            "\tcolor:#000000;" +
            "\tbackground-color:#CCCCFF;" +
            "\tfont-size:10px;" +
            "}\r\n" +
            ".nfTitle{" +
            "\tcolor:#FFFFFF;" +
            "\tbackground-color:#CCCCFF;" +
            "\tfont-weight:bold;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:14px;" +
            "\t"+

            "}" +
            ".nfHeadding{" +
            "\tcolor:#FFFFFF;" +
            "\tbackground-color:#CCCCCC;" +
            "\tfont-weight:bold;" +
            "}" +
            ".nfLinkField{" +
            "\tcolor:#FFFFFF;" +
            "\tbackground-color:#999999;" +
            "\tfont-weight:bold;" +
            "}\r\n" +
            "a:link    { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #333333; text-decoration: none;}" +
            "a:visited { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #333333; text-decoration: none;}" +
            "a:active  { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #333333; text-decoration: none;}" +
            ".nfSelected{" +
            "\tcolor:#666666;" +
            "\tfont-family:Verdana;" +
            "\tfont-weight:bold;" +
            "\tfont-size:10px;" +
            "\t" +
            "}" +
            ".nfUnSelected{" +
            "\tcolor:#333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t" +
            "}" +
            ".nfPagerAll{" +
            "" +
            "}" +
            ".nfPagerFirstTemplate {" +
            "" +
            "}" +
            ".nfPagerPreviousTemplate {" +
            "" +
            "}" +
            ".nfPagerNextTemplate {" +
            "" +
            "}" +
            ".nfPagerLastTemplate {" +
            "" +
            "}";

        /// <summary>
        /// Uses Arial where most themes use Verdana. It frames .nfMainList with a 1px #006633
        /// border on all four sides and sets list cells on #DCECC9 and edit cells on #CDE7FB. It is
        /// the only theme with .nfPagerUnselected and .nfPagerSelected rules, 300-weight underlined
        /// #cccccc against bold #333333. It lacks the .nfSelected and .nfUnSelected rules that the
        /// Grad_ and Mark_ themes use, and it defines no .nfRow rules. Titles and headings share
        /// white text on #666666. The link rules at the end carry no class, so they apply to every
        /// link on the page.
        /// </summary>
        internal static string Prof_GreenBlue = ".nfMainList{" +
            "\tborder-top: 1px solid #006633;" +
            "\tborder-left: 1px solid #006633;" +
            "\tborder-right: 1px solid #006633;" +
            "\tborder-bottom: 1px solid #006633;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tpadding:2;" +
            "\tcolor: #333333;" +
            "\tfont-family:Arial;" +
            "\tfont-size:10px;" +
            "}" +
            ".nfList {" +
            "\t"+
            "\tborder-spacing:0;" +
            "\tborder-color:#E0E0DF;" +
            "\tbackground-color:#DCECC9;" +
            "\tpadding:2;" +
            "\tfont-family:Arial;" +
            "\tfont-size:10px;" +
            "}" +

            ".nfMainEdit{" +
            "\tborder-width:0px;" +
            "\tfont-family:Arial;" +
            "\tfont-size:10px;" +
            "\tborder-top: 1px solid #D0CCB3;" +
            "\tborder-right: 1px solid #D0CCB3;" +
            "\tborder-left: 1px solid #D0CCB3;" +
            "\tborder-bottom: 1px solid #D0CCB3;" +


            "\t\tborder-collapse: collapse;" +
            "\tpadding-left:3px;" +
            "\tpadding-top:2px;" +
            "\tpadding-bottom:2px;" +
            "\t" +
            "\tfont-weight:300;" +
            "\t" +
            "\t"+
            "}" +
            ".nfEdit{" +
            "\tcolor:#333333;" +
            "\tbackground-color :#CDE7FB;" +
            "\tborder-collapse: border-spacing: 10px;" +
            "" +
            "\tpadding-left:3px;" +
            "\tpadding-top:2px;" +
            "\tpadding-bottom:2px;" +
            "\t" +
            "\tfont-family:Arial;" +
            "\tfont-size:10px;" +
            "\t" +
            "\tfont-weight:400;" +
            "\t}" +
            ".nfEditField {" +
            "\tfont-weight:300;" +
            "\tborder-top: 1px solid #CCCCCC;" +
            "\tborder-left: 1px solid #CCCCCC;" +
            "\tborder-right: 1px solid #CCCCCC;" +
            "\tborder-bottom: 1px solid #CCCCCC;" +
            "\tpadding: 1px 2px 2px 1px;" +
            "" +
            "\tfont-variant: normal;" +
            "\t\tfont-family: Arial;" +
            "\tfont-size:10px;" +
            "\tcolor: #333333;" +
            "\tborder-collapse: collapse;" +
            "}" +
            ".nfTitle{" +
            "\tcolor:#FFFFFF;" +
            "\tbackground-color: #666666;" +
            "\tfont-weight:500; " +
            "\tfont-family: Arial;" +
            "\tfont-size:14px;" +
            "\t"+
            "\tpadding:2px;" +
            "}" +
            ".nfHeadding{" +
            "\tpadding:3px; " +
            "\tcolor:#FFFFFF;" +
            "\tfont-weight:300;" +
            "\tfont-size:10px;" +
            "\t" +
            "\tfont-family: Arial; " +
            "\tbackground-color : #666666;" +
            "" +
          "}" +
            ".nfLinkField{" +
            "\tcolor:#FFFFFF;" +
            "\tbackground-color:#999999;" +
            "\tfont-weight:bold;" +
            "}\r\n" +

            ".nfPagerUnselected{" +
            "\tcolor: #cccccc;" +
            "\tfont-family: Arial;" +
            "\tfont-weight: 300;" +
            "\tfont-size:10px;" +
            "\ttext-decoration: underline; " +
            "\t" +
            "}"+
            ".nfPagerSelected{" +
            "\tcolor: #333333;" +
            "\tfont-family:Arial;" +
            "\tfont-weight:bold;" +
            "\tfont-size:10px;" +
            "}"+

            "a:link    { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #333333; text-decoration: none;}" +
            "a:visited { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #333333; text-decoration: none;}" +
            "a:active  { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: bold; color: #333333; text-decoration: none;}";
        /// <summary>
        /// Follows Mark_MarGreyCream's layout, including the unbordered .nfMainEdit, but in greys.
        /// List cells, edit cells and .nfRow sit on #CCCCCC, headings and link fields on #999999,
        /// and the title on #666666, with white text on headings, link fields and the title. Only
        /// anchors with class nfRow2 get the #99CCFF fill, because that selector is tied to a. Its
        /// link rules are the only ones in this class with weight 300 instead of bold, and like the
        /// other link rules they reach every link on the page. The "\r\n" piece only adds a line
        /// break to the output.
        /// </summary>
        internal static string Prof_Grey = ".nfMainList{" +
            "\tbackground-color:#FFFFFF;" +
            "\tborder-color:#666666;" +
            "\tborder-width:1px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +
            "\tcolor: #333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "}" +
            ".nfList {" +
            "\tborder-spacing:0;" +
            "\tborder-color:#999999;" +
            "\t" +
            "\tbackground-color:#CCCCCC;" +
            "\tpadding:3;" +
            "\tcolor: #333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "}" +

            ".nfMainEdit{" +
            "\tborder-width:0px;" +
            "\tborder-style:None;" +
            "\tborder-collapse:collapse;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +



            "}" +
            ".nfEdit{" +
            "\tbackground-color:#CCCCCC;" +
            "\tborder-spacing:0;" +
            "\tborder-color:#999999;" +
            "\t" +
          
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tcolor: #333333;" +
            "\tborder-spacing:0;" +
            "\tpadding:3;" +
            "}" +
            ".nfEditField " +
            "{" +
            "\tborder-width:1px;" +
            "\tborder-collapse:collapse;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\tcolor: #333333;" +
            "}" +
            ".nfRow{" +
            "\tcolor:#000000;" +
            "\tbackground-color:#CCCCCC;" +
            "}" +
            "a.nfRow2{" +
            "\tcolor:#000000;" +
            "\tbackground-color:#99CCFF;" +
            "}" +
            ".nfTitle{" +
            "\tcolor:#FFFFFF;" +
            "\tbackground-color:#666666;" +
            "\tfont-weight:bold;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:14px;" +
            "\t"+

            "}" +
            ".nfHeadding{" +
            "\tcolor:#FFFFFF;" +
            "\tbackground-color:#999999;" +
            "\tfont-weight:bold;" +
            "}" +
            ".nfLinkField{" +
            "\tcolor:#FFFFFF;" +
            "\tbackground-color:#999999;" +
            "\tfont-weight:bold;" +
            "}" +
            "a:link    { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: 300; color: #333333; text-decoration: none;}" +
            "a:visited { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: 300; color: #333333; text-decoration: none;}" +
            "a:active  { font-family: Arial, Verdana, sans-serif; font-size:10px; font-weight: 300; color: #333333; text-decoration: none;}" +
            "\r\n"+
            ".nfSelected{" +
            "\tcolor:#666666;" +
            "\tfont-family:Verdana;" +
            "\tfont-weight:bold;" +
            "\tfont-size:10px;" +
            "\t" +
            "}" +
            ".nfUnSelected{" +
            "\tcolor:#333333;" +
            "\tfont-family:Verdana;" +
            "\tfont-size:10px;" +
            "\t" +
            "}";

    }
}
