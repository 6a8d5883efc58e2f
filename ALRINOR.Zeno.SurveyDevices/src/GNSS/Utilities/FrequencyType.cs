/*
 * Numbers the carrier bands L1, L2 and L5 from zero.
 */
namespace ALRINOR.Zeno.GNSS.Utilities
{
  internal enum FrequencyType : int
  {
    L1 = 0,
    L2 = 1,
    L5 = 2
  };
}
