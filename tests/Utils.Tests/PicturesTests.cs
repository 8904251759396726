/*
 * Tests PictursService against a new SQLite file for each test instance. The constructor builds
 * the schema from Pictures.sql beside the test binaries. It then points the service's static
 * ConnectionString at that file and sets Repository to null. Dispose sets Repository to null again
 * and deletes the file.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Mono.Data.Sqlite;
using Utils.Images.Sqlite;
using Xunit;

namespace Utils.Tests
{
    public class PicturesTests : IDisposable
    {
        /// <summary>
        /// A GUID file name in the temp folder keeps each test instance on its own database.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");

        public PicturesTests()
        {
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pictures.sql"));
            using (var connection = new SqliteConnection("Data Source=" + _path))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = schema;
                command.ExecuteNonQuery();
            }
            PictursService.ConnectionString = "Data Source=" + _path;
            PictursService.Repository = null;
        }

        public void Dispose()
        {
            PictursService.Repository = null;
            File.Delete(_path);
        }

        /// <summary>
        /// Makes a PNG whose top-left pixel is red, so the test can check that the image data
        /// round-trips.
        /// </summary>
        private static byte[] Png(int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                bitmap.SetPixel(0, 0, System.Drawing.Color.Red);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        [Fact]
        public void InsertGetByIDAndDelete()
        {
            var id = Guid.NewGuid();
            PictursService.Insert(new Picture { PictureID = id, PictureAsBytes = Png(3, 2), Width = 3, Height = 2, ContentType = "image/png" });
            // The second picture makes GetByID pick a row by id rather than return the only row.
            PictursService.Insert(new Picture { PictureID = Guid.NewGuid(), PictureAsBytes = Png(1, 1), Width = 1, Height = 1, ContentType = "image/png" });

            Picture picture = PictursService.GetByID(id);
            Assert.Equal(3, picture.Width);
            Assert.Equal(2, picture.Height);
            Assert.Equal("image/png", picture.ContentType);
            Assert.Equal(3, picture.PictureAsImage.Width);
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), ((Bitmap)picture.PictureAsImage).GetPixel(0, 0).ToArgb());
            // Resizing 3×2 to 10×4 gives exactly 10×4, because the aspect ratio is not kept.
            Image resized = picture.ResizeImage(10, 4);
            Assert.Equal(new Size(10, 4), resized.Size);

            PictursService.Delete(id);
            Assert.Null(PictursService.GetByID(id));
            // A deleted id and an unknown id both give null rather than an exception.
            Assert.Null(PictursService.GetByID(Guid.NewGuid()));
        }
    }
}
