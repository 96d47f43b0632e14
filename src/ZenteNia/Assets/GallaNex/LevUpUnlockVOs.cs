/*
 * LevUpLockVOs is a plain list of LevUpUnlockVO entries, adding nothing.
 */
using System.Collections.Generic;

public class LevUpLockVOs : List<LevUpUnlockVO>
{

}
