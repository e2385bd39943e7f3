using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SkillTests
{
    [Fact]
    public void SkillExpRaisesLevelAndFourLevelUpsOpenTheLevelUpPanel()
    {
        Game.ResetStatics();
        DataStorage.flyLevel = DataStorage.powerLevel = DataStorage.runLevel = DataStorage.swimLevel = 2;
        DataStorage.flyExp = DataStorage.powerExp = DataStorage.runExp = DataStorage.swimExp = DataStorage.GetExpFromPreviousLevels(0);
        DataStorage.AddExpToSkill(0, DataStorage.GetExpToNextSkillLevel(0) - 1);
        Assert.Equal(2, DataStorage.flyLevel);

        DataStorage.AddExpToSkill(0, 1);
        Assert.Equal(3, DataStorage.flyLevel);
        Assert.Equal(1, DataStorage.skillsLevelUpAmount);
        Assert.Equal(1, DataStorage.forceSkillsLevelUpAmount);
        Assert.True(AudioManager.skillUpEnableAudio);
        Assert.False(DataStorage.displayDragonLevelUpPanel);

        for (int skill = 1; skill < 4; skill++)
            DataStorage.AddExpToSkill(skill, DataStorage.GetExpToNextSkillLevel(skill));
        Assert.Equal(4, DataStorage.skillsLevelUpAmount);
        Assert.Equal(2, DataStorage.speedSkillsLevelUpAmount);
        Assert.True(DataStorage.displayDragonLevelUpPanel);
        Assert.Equal(DataStorage.flyExp + DataStorage.powerExp + DataStorage.runExp + DataStorage.swimExp, DataStorage.totalExp);
    }
}
