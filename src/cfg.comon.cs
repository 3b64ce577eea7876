// Named by GameManager and LevelItem (using cfg.comon;); nothing in it is used.
namespace cfg.comon
{
}
