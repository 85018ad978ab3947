using System.IO;
using Bravotec.Constants;
using Bravotec.Encryption;
using Bravotec.Security;
using Bravotec.Serialization;
using UnityEngine;
using Xunit;

public class StorageTests : GameTest
{
    [Fact]
    public void SecurePlayerPrefsKeepValuesEncryptedUnderHashedKeys()
    {
        // Stored under the MD5 of the key name, with the value encrypted by the project key. The
        // plain key is never written.
        SecurePlayerPrefs.SetString("USER_NAME", "milo", Game.BravotecProjectSC);
        SecurePlayerPrefs.SetInt("UpdateVersion", 7, Game.BravotecProjectSC);

        Assert.Equal("milo", SecurePlayerPrefs.GetString("USER_NAME", string.Empty, Game.BravotecProjectSC));
        Assert.Equal(7, SecurePlayerPrefs.GetInt("UpdateVersion", 0, Game.BravotecProjectSC));
        // Missing keys give back the supplied default.
        Assert.Equal("fallback", SecurePlayerPrefs.GetString("EMAIL", "fallback", Game.BravotecProjectSC));
        Assert.Equal(3, SecurePlayerPrefs.GetInt("missing", 3, Game.BravotecProjectSC));
        string stored = PlayerPrefs.GetString(Encryption.GenerateMD5("USER_NAME"));
        Assert.NotEqual("milo", stored);
        Assert.False(PlayerPrefs.HasKey("USER_NAME"));

        string plain;
        Encryption encryption = new Encryption();
        Assert.True(encryption.Decrypt(stored, Game.BravotecProjectSC, out plain));
        Assert.Equal("milo", plain);
        // Decrypt reports failure through its return value: for non-base64 text, a wrong key and
        // empty input. With a wrong key it must not yield the original text.
        Assert.False(encryption.Decrypt("not base64!", Game.BravotecProjectSC, out plain));
        Assert.False(encryption.Decrypt(encryption.DESEncrypt("milo", "another1"), Game.BravotecProjectSC, out plain) && plain == "milo");
        Assert.False(encryption.Decrypt(string.Empty, Game.BravotecProjectSC, out plain));
        // The standard lowercase hex MD5 of "hello world", which pins the format GenerateMD5
        // produces.
        Assert.Equal("5eb63bbbe01eeed093cb22bb8f5acdc3", Encryption.GenerateMD5("hello world"));
    }

    [Fact]
    public void SerializeWithBinarySavesAndLoadsALevelWithItsBallsAndObjects()
    {
        UGameLevel level = new UGameLevel { levelName = "L1", NextLevelToLoad = "L2", LevelIndex = 4 };
        level.arrBallObject = new[] { new BallObject("Normal Ball", BallType.Normal, true, 3) };
        level.ObjectsSaver = new[] { new ObjectSaver { name = "Tire", posX = 6, ParentName = "_Scene" } };
        // The trailing slash is needed because the file path is the directory plus name plus
        // ".bytes".
        string dir = Path.Combine(Persistent, "Level") + "/";

        SerializeWithBinary<UGameLevel>.Save(dir, "L1", level);
        UGameLevel loaded = null;
        // PersistentLoad returns success and fills the target by ref. The nested ball and object
        // arrays survive the round trip.
        Assert.True(SerializeWithBinary<UGameLevel>.PersistentLoad(dir, "L1", ref loaded));

        Assert.True(File.Exists(dir + "L1.bytes"));
        Assert.Equal("L2", loaded.NextLevelToLoad);
        Assert.Equal(4, loaded.LevelIndex);
        Assert.Equal(3, loaded.arrBallObject[0]._quantity);
        Assert.Equal(BallType.Normal, loaded.arrBallObject[0]._type);
        Assert.Equal("Tire", loaded.ObjectsSaver[0].name);
        Assert.Equal(6f, loaded.ObjectsSaver[0].posX);
    }
}
