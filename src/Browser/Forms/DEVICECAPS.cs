namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// GetDeviceCaps 関数のパラメータに指定できる種類を定義します。
    /// </summary>
    public enum DEVICECAPS
    {
        /// <summary>
        /// Each value is the index passed to GetDeviceCaps, which reads the number, not the name.
        /// The values must stay exactly as they are.
        /// </summary>
        DRIVERVERSION = 0,   /* Device driver version                    */
        TECHNOLOGY = 2,   /* Device classification                    */
        HORZSIZE = 4,   /* Horizontal size in millimeters           */
        VERTSIZE = 6,   /* Vertical size in millimeters             */
        HORZRES = 8,   /* Horizontal width in pixels               */
        VERTRES = 10,   /* Vertical height in pixels                */
        BITSPIXEL = 12,   /* Number of bits per pixel                 */
        PLANES = 14,   /* Number of planes                         */
        NUMBRUSHES = 16,   /* Number of brushes the device has         */
        NUMPENS = 18,   /* Number of pens the device has            */
        NUMMARKERS = 20,   /* Number of markers the device has         */
        NUMFONTS = 22,   /* Number of fonts the device has           */
        NUMCOLORS = 24,   /* Number of colors the device supports     */
        PDEVICESIZE = 26,   /* Size required for device descriptor      */
        CURVECAPS = 28,   /* Curve capabilities                       */
        LINECAPS = 30,   /* Line capabilities                        */
        POLYGONALCAPS = 32,   /* Polygonal capabilities                   */
        TEXTCAPS = 34,   /* Text capabilities                        */
        CLIPCAPS = 36,   /* Clipping capabilities                    */
        RASTERCAPS = 38,   /* Bitblt capabilities                      */
        ASPECTX = 40,   /* Length of the X leg                      */
        ASPECTY = 42,   /* Length of the Y leg                      */
        ASPECTXY = 44,   /* Length of the hypotenuse                 */
        /// <summary>
        /// Gives the dots per inch along the axis. For example, 96 means 100% scaling.
        /// </summary>
        LOGPIXELSX = 88,   /* Logical pixels/inch in X                 */
        LOGPIXELSY = 90,   /* Logical pixels/inch in Y                 */
        SIZEPALETTE = 104,   /* Number of entries in physical palette    */
        NUMRESERVED = 106,   /* Number of reserved entries in palette    */
        COLORRES = 108,   /* Actual color resolution*/

        //Printing related DeviceCaps. These replace the appropriate Escapes
        PHYSICALWIDTH = 110, // Physical Width in device units
        /// <summary>
        /// The printing values are in the printer's device units and are meaningful only for
        /// printer device contexts.
        /// </summary>
        PHYSICALHEIGHT = 111, // Physical Height in device units
        PHYSICALOFFSETX = 112, // Physical Printable Area x margin
        PHYSICALOFFSETY = 113, // Physical Printable Area y margin
        SCALINGFACTORX = 114, // Scaling factor x
        SCALINGFACTORY = 115, // Scaling factor y

        /// <summary>
        /// Meaningful only for display devices.
        /// </summary>
        VREFRESH = 116,  // Current vertical refresh rate of the display device (for displays only) in Hz
        /// <summary>
        /// Gives real desktop pixels even when VERTRES is scaled. For example, 1080 / 864 = 1.25
        /// scaling.
        /// </summary>
        DESKTOPVERTRES = 117,  // Vertical height of entire desktop in pixels
        DESKTOPHORZRES = 118,  // Horizontal width of entire desktop in pixels
        BLTALIGNMENT = 119,  // Preferred blt alignment

        SHADEBLENDCAPS = 120,  // Shading and Blending caps
        COLORMGMTCAPS = 121,   // Color Management caps
    }
}
