/*
 * A HashSet of string under its own type name, with no added members.
 */
using System.Collections.Generic;

public class StringSet : HashSet<string> {}
