/*
 * A HashSet of int under its own type name, with no added members.
 */
using System.Collections.Generic;

public class IntSet : HashSet<int>
{

}
