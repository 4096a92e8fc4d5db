using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests
{
    // With no file, ten levels and six planes with the first of each unlocked, saved at once.
    [Fact]
    public void NoFileCreatesFirstLevelAndPlaneUnlockedThenReadsBackWhatWasSaved()
    {
        string file = Path.Combine(Application.persistentDataPath, Save.save_path);
        File.Delete(file);

        Data d = Save.LoadPlaneJson();
        Assert.True(File.Exists(file));
        Assert.Equal(new[] { true }.Concat(Enumerable.Repeat(false, 9)), d.level_lock_data);
        Assert.Equal(new[] { true }.Concat(Enumerable.Repeat(false, 5)), d.plane_lock_data);
        Assert.Equal(0, d.cur_plane);

        d.level_lock_data[3] = true;
        d.cur_plane = 2;
        Save.SavePlaneJson(d);
        Data back = Save.LoadPlaneJson();
        Assert.True(back.level_lock_data[3]);
        Assert.Equal(2, back.cur_plane);
    }
}
