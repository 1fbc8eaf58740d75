/*
 * Distinguishes updating an existing item (0) from inserting a new one (1).
 */
namespace DALTELIX.IDManager
{
    public enum Operation
    {
        Update = 0, //更新
        Insert = 1 // 新增
    }
}
