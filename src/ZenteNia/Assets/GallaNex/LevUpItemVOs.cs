/*
 * A plain list of LevUpItemVO entries that adds no members.
 */
using System.Collections.Generic;

public class LevUpItemVOs : List<LevUpItemVO>
{

}
