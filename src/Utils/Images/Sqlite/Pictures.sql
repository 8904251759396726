-- The Pictures table that SqlitePicturesRepository queries; its columns are the names in Picture.cs.
CREATE TABLE Pictures (
    PictureID GUID PRIMARY KEY,
    Picture BLOB,
    Width INTEGER,
    Height INTEGER,
    ContentType TEXT
);
