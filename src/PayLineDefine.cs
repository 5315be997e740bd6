/*
 * Defines a fixed table of 100 pay lines, keyed 1 to 100, built once in the static constructor
 * before any static member is first used. Each line gives one position value per reel for five
 * reels, and every value lies between 1 and 3. GetPayLine looks a line up by number and returns
 * null when it is absent, while PayLines hands out the whole shared dictionary.
 */
using System.Collections.Generic;

public class PayLineDefine
{
	/// <summary>
	/// Stays null until the static constructor finishes and is assigned once at its end.
	/// </summary>
	static Dictionary< int, PayLine > payLines;

	/// <summary>
	/// C# runs this once, on the first access to GetPayLine or PayLines. An exception thrown here,
	/// such as one from Add on a duplicate key, surfaces as a TypeInitializationException and
	/// leaves the type unusable for the rest of the process.
	/// </summary>
	static PayLineDefine()
	{
		// Fills a local dictionary that hides the static field of the same name and publishes it
		// only at the end, so the field never points at a half-built table.
		Dictionary< int, PayLine > payLines = new Dictionary< int, PayLine >();
		// Each entry writes its number twice, as the key and inside the PayLine, and the two must
		// match; GetPayLine(7) returns the entry whose key is 7, whatever number that PayLine
		// carries. The first three entries use the same position on all five reels.
		payLines.Add( 1, new PayLine( 1, new int[]{ 2, 2, 2, 2, 2 } ) );
		payLines.Add( 2, new PayLine( 2, new int[]{ 3, 3, 3, 3, 3 } ) );
		payLines.Add( 3, new PayLine( 3, new int[]{ 1, 1, 1, 1, 1 } ) );
		// Keys 4 and 5 mirror each other, as do many neighbouring pairs below: swapping 1 and 3 in
		// 3,2,1,2,3 gives 1,2,3,2,1.
		payLines.Add( 4, new PayLine( 4, new int[]{ 3, 2, 1, 2, 3 } ) );
		payLines.Add( 5, new PayLine( 5, new int[]{ 1, 2, 3, 2, 1 } ) );
		payLines.Add( 6, new PayLine( 6, new int[]{ 2, 3, 3, 3, 2 } ) );
		payLines.Add( 7, new PayLine( 7, new int[]{ 2, 1, 1, 1, 2 } ) );
		payLines.Add( 8, new PayLine( 8, new int[]{ 3, 3, 2, 1, 1 } ) );
		payLines.Add( 9, new PayLine( 9, new int[]{ 1, 1, 2, 3, 3 } ) );
		payLines.Add( 10, new PayLine( 10, new int[]{ 2, 1, 2, 3, 2 } ) );
		payLines.Add( 11, new PayLine( 11, new int[]{ 2, 3, 2, 1, 2 } ) );
		payLines.Add( 12, new PayLine( 12, new int[]{ 3, 2, 2, 2, 3 } ) );
		payLines.Add( 13, new PayLine( 13, new int[]{ 1, 2, 2, 2, 1 } ) );
		payLines.Add( 14, new PayLine( 14, new int[]{ 3, 2, 3, 2, 3 } ) );
		payLines.Add( 15, new PayLine( 15, new int[]{ 1, 2, 1, 2, 1 } ) );
		payLines.Add( 16, new PayLine( 16, new int[]{ 2, 2, 3, 2, 2 } ) );
		payLines.Add( 17, new PayLine( 17, new int[]{ 2, 2, 1, 2, 2 } ) );
		payLines.Add( 18, new PayLine( 18, new int[]{ 3, 3, 1, 3, 3 } ) );
		payLines.Add( 19, new PayLine( 19, new int[]{ 1, 1, 3, 1, 1 } ) );
		payLines.Add( 20, new PayLine( 20, new int[]{ 3, 1, 1, 1, 3 } ) );
		payLines.Add( 21, new PayLine( 21, new int[]{ 1, 3, 3, 3, 1 } ) );
		payLines.Add( 22, new PayLine( 22, new int[]{ 2, 1, 3, 1, 2 } ) );
		payLines.Add( 23, new PayLine( 23, new int[]{ 2, 3, 1, 3, 2 } ) );
		payLines.Add( 24, new PayLine( 24, new int[]{ 3, 1, 3, 1, 3 } ) );
		payLines.Add( 25, new PayLine( 25, new int[]{ 1, 3, 1, 3, 1 } ) );
		payLines.Add( 26, new PayLine( 26, new int[]{ 1, 3, 2, 1, 3 } ) );
		payLines.Add( 27, new PayLine( 27, new int[]{ 3, 1, 2, 3, 1 } ) );
		payLines.Add( 28, new PayLine( 28, new int[]{ 3, 1, 2, 1, 3 } ) );
		payLines.Add( 29, new PayLine( 29, new int[]{ 1, 3, 2, 3, 1 } ) );
		payLines.Add( 30, new PayLine( 30, new int[]{ 1, 2, 3, 3, 2 } ) );
		payLines.Add( 31, new PayLine( 31, new int[]{ 3, 2, 1, 1, 2 } ) );
		payLines.Add( 32, new PayLine( 32, new int[]{ 3, 3, 1, 1, 1 } ) );
		payLines.Add( 33, new PayLine( 33, new int[]{ 1, 1, 3, 3, 3 } ) );
		payLines.Add( 34, new PayLine( 34, new int[]{ 2, 3, 1, 2, 1 } ) );
		payLines.Add( 35, new PayLine( 35, new int[]{ 2, 1, 3, 2, 3 } ) );
		payLines.Add( 36, new PayLine( 36, new int[]{ 3, 2, 3, 2, 1 } ) );
		payLines.Add( 37, new PayLine( 37, new int[]{ 1, 2, 1, 2, 3 } ) );
		payLines.Add( 38, new PayLine( 38, new int[]{ 2, 1, 1, 3, 3 } ) );
		payLines.Add( 39, new PayLine( 39, new int[]{ 3, 3, 2, 2, 1 } ) );
		payLines.Add( 40, new PayLine( 40, new int[]{ 1, 1, 2, 2, 3 } ) );
		// Keys 41 to 44 change position only on the first or the last reel.
		payLines.Add( 41, new PayLine( 41, new int[]{ 1, 3, 3, 3, 3 } ) );
		payLines.Add( 42, new PayLine( 42, new int[]{ 3, 1, 1, 1, 1 } ) );
		payLines.Add( 43, new PayLine( 43, new int[]{ 3, 3, 3, 3, 1 } ) );
		payLines.Add( 44, new PayLine( 44, new int[]{ 1, 1, 1, 1, 3 } ) );
		payLines.Add( 45, new PayLine( 45, new int[]{ 2, 3, 2, 3, 2 } ) );
		payLines.Add( 46, new PayLine( 46, new int[]{ 2, 1, 2, 1, 2 } ) );
		payLines.Add( 47, new PayLine( 47, new int[]{ 3, 2, 1, 1, 1 } ) );
		payLines.Add( 48, new PayLine( 48, new int[]{ 1, 2, 3, 3, 3 } ) );
		payLines.Add( 49, new PayLine( 49, new int[]{ 3, 2, 2, 2, 2 } ) );
		payLines.Add( 50, new PayLine( 50, new int[]{ 1, 2, 2, 2, 2 } ) );
		// Nothing here checks that different keys carry different position sequences; only the
		// keys must be unique.
		payLines.Add( 51, new PayLine( 51, new int[]{ 3, 3, 3, 3, 2 } ) );
		payLines.Add( 52, new PayLine( 52, new int[]{ 3, 3, 3, 2, 2 } ) );
		payLines.Add( 53, new PayLine( 53, new int[]{ 3, 3, 3, 2, 1 } ) );
		payLines.Add( 54, new PayLine( 54, new int[]{ 3, 3, 2, 3, 3 } ) );
		payLines.Add( 55, new PayLine( 55, new int[]{ 3, 3, 2, 2, 3 } ) );
		payLines.Add( 56, new PayLine( 56, new int[]{ 3, 3, 2, 2, 2 } ) );
		payLines.Add( 57, new PayLine( 57, new int[]{ 3, 3, 2, 1, 2 } ) );
		payLines.Add( 58, new PayLine( 58, new int[]{ 3, 2, 3, 3, 3 } ) );
		payLines.Add( 59, new PayLine( 59, new int[]{ 3, 2, 3, 2, 2 } ) );
		payLines.Add( 60, new PayLine( 60, new int[]{ 1, 3, 2, 3, 2 } ) );
		payLines.Add( 61, new PayLine( 61, new int[]{ 3, 1, 2, 1, 2 } ) );
		payLines.Add( 62, new PayLine( 62, new int[]{ 3, 2, 3, 1, 3 } ) );
		payLines.Add( 63, new PayLine( 63, new int[]{ 1, 2, 1, 3, 1 } ) );
		payLines.Add( 64, new PayLine( 64, new int[]{ 3, 2, 2, 2, 1 } ) );
		payLines.Add( 65, new PayLine( 65, new int[]{ 1, 2, 2, 2, 3 } ) );
		payLines.Add( 66, new PayLine( 66, new int[]{ 3, 2, 2, 1, 1 } ) );
		payLines.Add( 67, new PayLine( 67, new int[]{ 2, 3, 3, 3, 3 } ) );
		payLines.Add( 68, new PayLine( 68, new int[]{ 2, 3, 3, 2, 2 } ) );
		payLines.Add( 69, new PayLine( 69, new int[]{ 2, 3, 3, 2, 1 } ) );
		payLines.Add( 70, new PayLine( 70, new int[]{ 3, 2, 2, 3, 2 } ) );
		payLines.Add( 71, new PayLine( 71, new int[]{ 2, 3, 2, 2, 1 } ) );
		payLines.Add( 72, new PayLine( 72, new int[]{ 2, 3, 2, 1, 1 } ) );
		payLines.Add( 73, new PayLine( 73, new int[]{ 2, 2, 3, 3, 3 } ) );
		payLines.Add( 74, new PayLine( 74, new int[]{ 2, 2, 3, 3, 2 } ) );
		payLines.Add( 75, new PayLine( 75, new int[]{ 2, 2, 3, 2, 1 } ) );
		payLines.Add( 76, new PayLine( 76, new int[]{ 3, 3, 1, 2, 3 } ) );
		payLines.Add( 77, new PayLine( 77, new int[]{ 2, 2, 2, 3, 3 } ) );
		payLines.Add( 78, new PayLine( 78, new int[]{ 2, 2, 1, 1, 1 } ) );
		payLines.Add( 79, new PayLine( 79, new int[]{ 1, 1, 1, 1, 2 } ) );
		payLines.Add( 80, new PayLine( 80, new int[]{ 2, 2, 2, 2, 1 } ) );
		payLines.Add( 81, new PayLine( 81, new int[]{ 3, 2, 3, 1, 2 } ) );
		payLines.Add( 82, new PayLine( 82, new int[]{ 2, 1, 1, 1, 1 } ) );
		payLines.Add( 83, new PayLine( 83, new int[]{ 2, 1, 2, 3, 3 } ) );
		payLines.Add( 84, new PayLine( 84, new int[]{ 1, 1, 2, 3, 2 } ) );
		payLines.Add( 85, new PayLine( 85, new int[]{ 1, 1, 2, 2, 2 } ) );
		payLines.Add( 86, new PayLine( 86, new int[]{ 1, 2, 1, 2, 2 } ) );
		payLines.Add( 87, new PayLine( 87, new int[]{ 3, 3, 3, 1, 3 } ) );
		payLines.Add( 88, new PayLine( 88, new int[]{ 1, 1, 1, 2, 3 } ) );
		payLines.Add( 89, new PayLine( 89, new int[]{ 1, 3, 1, 1, 1 } ) );
		payLines.Add( 90, new PayLine( 90, new int[]{ 3, 1, 3, 3, 3 } ) );
		payLines.Add( 91, new PayLine( 91, new int[]{ 1, 1, 3, 2, 1 } ) );
		payLines.Add( 92, new PayLine( 92, new int[]{ 2, 3, 2, 2, 2 } ) );
		payLines.Add( 93, new PayLine( 93, new int[]{ 2, 1, 2, 2, 2 } ) );
		payLines.Add( 94, new PayLine( 94, new int[]{ 2, 2, 1, 2, 3 } ) );
		payLines.Add( 95, new PayLine( 95, new int[]{ 1, 2, 1, 1, 1 } ) );
		payLines.Add( 96, new PayLine( 96, new int[]{ 3, 1, 2, 2, 2 } ) );
		payLines.Add( 97, new PayLine( 97, new int[]{ 1, 3, 2, 2, 2 } ) );
		payLines.Add( 98, new PayLine( 98, new int[]{ 2, 2, 2, 1, 3 } ) );
		payLines.Add( 99, new PayLine( 99, new int[]{ 2, 2, 2, 3, 1 } ) );
		// 100 is the highest key, so GetPayLine for any number outside 1 to 100 finds nothing.
		payLines.Add( 100, new PayLine( 100, new int[]{ 2, 2, 1, 1, 2 } ) );
		PayLineDefine.payLines = payLines;
    }

    /// <summary>
    /// Example: GetPayLine(5) returns the line with positions 1,2,3,2,1, while GetPayLine(0) or
    /// GetPayLine(101) returns null, so callers must check for null.
    /// </summary>
    public static PayLine GetPayLine( int lineNumber )
    {
        // Checking ContainsKey first avoids the KeyNotFoundException the indexer throws for a
        // missing key.
        if( payLines.ContainsKey( lineNumber ) ) return payLines[lineNumber];
        return null;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so entries added or removed through it change what
    /// GetPayLine finds for every caller.
    /// </summary>
    public static Dictionary< int, PayLine > PayLines
    {
        get
        {
            return payLines;
        }
    }
}
