/*
 * Wraps one enemy row, converting its 1-based Type column to EnemyType and its Reward column to a
 * gold amount as a double.
 */
using LocalModels.Bean;

public class EnemyDataItem : DataItemBase
{
    private Enemy_Item dataTemp;

    private EnemyType enemyType;
    public Enemy_Item DataTemp
    {
        get { return dataTemp; }
    }

    public EnemyType EnemyType
    {
        get { return enemyType; }
    }
    /// <summary>
    /// 奖励的金币
    /// </summary>
    private double rewardGold ;

    public double RewardGold
    {
        get { return rewardGold; }
    }

    public EnemyDataItem(Enemy_Item dataTemp)
    {
        this.dataTemp = dataTemp;
        // The table counts types from 1 and the enum from 0, so Type 1 becomes (EnemyType)0 and
        // Type 2 becomes (EnemyType)1.
        enemyType = (EnemyType) (dataTemp.Type - 1);

        rewardGold = GameTool.ToDouble(dataTemp.Reward);
    }
}
