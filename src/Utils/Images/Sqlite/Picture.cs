namespace Utils.Images.Sqlite
{
    /// <summary>
    /// 图片数据类
    /// </summary>
    public class Picture
    {
        /// <summary>
        /// Names used by SqlitePicturesRepository to build its queries; they must match the
        /// Pictures table schema.
        /// </summary>
        internal const string PictureIDColumn = "PictureID";
        internal const string PictureColumn = "Picture";
        internal const string WidthColumn = "Width";
        internal const string HeightColumn = "Height";
        internal const string ContentTypeColumn = "ContentType";
        internal const string TableName = "Pictures";

        #region 属性
        /// <summary>
        /// 图片对象ID
        /// </summary>
        public System.Guid PictureID { get; set; }

        /// <summary>
        /// Image形式图片
        /// </summary>
        public System.Drawing.Image PictureAsImage
        {
            get
            {
                // Decoded once from PictureAsBytes and cached, so assigning new bytes later does
                // not refresh this image.
                if (_pictureAsImage == null)
                    _pictureAsImage = FromBytes(this.PictureAsBytes);
                return _pictureAsImage;
            }
        }
        private System.Drawing.Image _pictureAsImage = null;

        /// <summary>
        /// 二进制形式图片
        /// </summary>
        public byte[] PictureAsBytes { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 图片类型
        /// </summary>
        public string ContentType { get; set; }
        #endregion
        /// <summary>
        /// 改变图片尺寸
        /// </summary>
        /// <param name="Width">图片宽度（像素）</param>
        /// <param name="Height">图片高度（像素）</param>
        /// <returns></returns>
        public System.Drawing.Image ResizeImage(int Width, int Height)
        {
            // Scales to exactly Width x Height without keeping the aspect ratio: 800x600 resized
            // to 100x100 is stretched. Each call returns a new image.
            return new System.Drawing.Bitmap(PictureAsImage, new System.Drawing.Size(Width, Height));
        }
        /// <summary>
        /// 从二进制数据创建图片
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static System.Drawing.Image FromBytes(byte[] bytes)
        {
            // Null bytes throw ArgumentNullException. Bytes that GDI+ cannot decode as an image
            // throw ArgumentException. The stream is left open: the image reads from it for as
            // long as it lives.
            System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes);
            return new System.Drawing.Bitmap(ms);
        }
    }

}
