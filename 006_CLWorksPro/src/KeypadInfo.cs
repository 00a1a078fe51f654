/*
 * Builds a fixed, read-only lookup table of keypad layout values, keyed first by ScaleModel, then
 * by ScaleType, then by one of the string property-name constants declared below. The static
 * constructor fills the whole table once, before Get or TryGet can run, and no shown code writes
 * to it afterwards. Each value is stored as object: the counts are boxed int, and the sizes are
 * boxed System.Drawing.Size, so callers must cast or pattern-match. A pair that was never
 * registered, or a property absent for a registered pair, makes TryGet return false and Get return
 * null instead of throwing.
 */
using KeyPad;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds only static state, so the table exists once per application domain. The string constants
/// declared first are the only names used as inner-dictionary keys. Their values equal their
/// identifiers, and the default string comparer is ordinal and case-sensitive, so a caller must
/// pass these constants or byte-identical strings. A near miss such as "key_size" never matches and
/// reads as an absent property.
/// </summary>
public static class KeypadInfo
{
    // Keypad size
    public const string     KEYPAD_SIZE = "KEYPAD_SIZE";

    // Key size
    public const string     KEY_SIZE = "KEY_SIZE";

    // Margin
    public const string     MARGIN = "MARGIN";

    // Max category per page.
    public const string     CATEGORY_MAX = "CATEGORY_MAX";

    // PLU count per page.
    public const string     PLU_COUNT_PER_PAGE = "PLU_COUNT_PER_PAGE";

    // Max page
    public const string     PAGE_COUNT = "PAGE_COUNT";

    // Function key keypad size
    public const string    FUNCTION_KEY_KEYPAD_SIZE = "FUNCTION_KEY_KEYPAD_SIZE";

    // Extension key keypad size
    public const string    EXTENSION_KEY_KEYPAD_SIZE = "EXTENSION_KEY_KEYPAD_SIZE";

    // Fixed key.
    public const string    FIXED_KEY_COUNT = "FIXED_KEY_COUNT";

    // Fixed key size
    public const string    FIXED_KEY_SIZE = "FIXED_KEY_SIZE";

    /// <summary>
    /// Three-level map of model to type to property name to boxed value. A model can be present
    /// with an empty type map (ScaleModel.None), and a type can be present with an empty property
    /// map (every ScaleType.None entry). Because of this, the first two ContainsKey checks in the
    /// lookups can succeed while the third still fails. The field is private and assigned only in
    /// the static constructor, so Get and TryGet are the only read paths.
    /// </summary>
    static private Dictionary<ScaleModel, Dictionary<ScaleType, Dictionary<string, object>>> m_dicKeypadInfo;

    /// <summary>
    /// The runtime runs this once, before the first access to any static member. Dictionary.Add
    /// throws ArgumentException on a duplicate key, so registering the same model, type or property
    /// twice makes the constructor fail. The runtime then wraps that failure in
    /// TypeInitializationException, and every later call into the class fails. Each indexer step
    /// below also throws KeyNotFoundException if its key was not added first. Order therefore
    /// matters: a model map must exist before its types are added, and a type map before its
    /// properties.
    /// </summary>
    static KeypadInfo()
    {
        // The outer map uses the default enum equality, so each ScaleModel value can appear only
        // once among the Add calls that follow.
        m_dicKeypadInfo = new Dictionary<ScaleModel, Dictionary<ScaleType, Dictionary<string, object>>>();

        // ScaleModel.None gets an outer entry but no types, so any lookup with it passes the model
        // check and then fails on the type check, returning false or null.
        m_dicKeypadInfo.Add(ScaleModel.None, new Dictionary<ScaleType, Dictionary<string, object>>());

        // CL3000 registers three types: None, CL3000_Bench and Pole. None stays empty, so a lookup
        // with ScaleType.None finds the model and the type but no property.
        m_dicKeypadInfo.Add(ScaleModel.CL3000, new Dictionary<ScaleType, Dictionary<string, object>>());
        // Every None type entry is created empty like this one, so asking for any property of
        // (model, None) reports absence rather than throwing.
        m_dicKeypadInfo[ScaleModel.CL3000].Add(ScaleType.None, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL3000].Add(ScaleType.CL3000_Bench, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL3000].Add(ScaleType.Pole, new Dictionary<string, object>());

        // In this entry the per-page count equals the product of the KEYPAD_SIZE dimensions: 8 × 9
        // = 72. Most entries keep this product rule, which makes it a quick check when editing
        // values.
        m_dicKeypadInfo[ScaleModel.CL3000][ScaleType.CL3000_Bench].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL3000][ScaleType.CL3000_Bench].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 9));
        // The Size constructor takes width first, then height, so this key is 52 wide and 54 high.
        // Pole below keeps the same 8 × 9 grid and 2 × 2 margin but uses a larger key, 55 × 59.
        m_dicKeypadInfo[ScaleModel.CL3000][ScaleType.CL3000_Bench].Add(KEY_SIZE, new System.Drawing.Size(52, 54));
        m_dicKeypadInfo[ScaleModel.CL3000][ScaleType.CL3000_Bench].Add(MARGIN, new System.Drawing.Size(2, 2));

        // CL3000 Pole repeats the Bench count, grid and margin. Only KEY_SIZE differs between the
        // two CL3000 entries.
        m_dicKeypadInfo[ScaleModel.CL3000][ScaleType.Pole].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL3000][ScaleType.Pole].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 9));
        m_dicKeypadInfo[ScaleModel.CL3000][ScaleType.Pole].Add(KEY_SIZE, new System.Drawing.Size(55, 59));
        m_dicKeypadInfo[ScaleModel.CL3000][ScaleType.Pole].Add(MARGIN, new System.Drawing.Size(2, 2));

        // CL5000 registers seven types: None, Bench, Pole, Hanging, Self, DoubleBody and Self100.
        // Of these, only None is left without properties.
        m_dicKeypadInfo.Add(ScaleModel.CL5000, new Dictionary<ScaleType, Dictionary<string, object>>());
        m_dicKeypadInfo[ScaleModel.CL5000].Add(ScaleType.None, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5000].Add(ScaleType.Bench, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5000].Add(ScaleType.Pole, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5000].Add(ScaleType.Hanging, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5000].Add(ScaleType.Self, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5000].Add(ScaleType.DoubleBody, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5000].Add(ScaleType.Self100, new Dictionary<string, object>());

        // CL5000 Bench uses a smaller grid: 8 × 6 = 48 per page, with 62 × 58 keys and a 2 × 2
        // margin.
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Bench].Add(PLU_COUNT_PER_PAGE, 48);
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Bench].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 6));
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Bench].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Bench].Add(MARGIN, new System.Drawing.Size(2, 2));

        // Pole keeps the Bench key size and margin but uses a taller grid, 8 × 9 = 72.
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Pole].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Pole].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 9));
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Pole].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Pole].Add(MARGIN, new System.Drawing.Size(2, 2));

        // Hanging reaches the same 72 as Pole by swapping the axes to 9 × 8. It uses larger 75 ×
        // 65 keys and a 4 × 5 margin, the widest margin in the table.
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Hanging].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Hanging].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 8));
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Hanging].Add(KEY_SIZE, new System.Drawing.Size(75, 65));
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Hanging].Add(MARGIN, new System.Drawing.Size(4, 5));

        // Self has the smallest CL5000 grid: 7 × 6 = 42 per page.
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Self].Add(PLU_COUNT_PER_PAGE, 42);
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Self].Add(KEYPAD_SIZE, new System.Drawing.Size(7, 6));
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Self].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Self].Add(MARGIN, new System.Drawing.Size(2, 2));

        // DoubleBody uses the same 9 × 8 = 72 grid as Hanging. Its keys are 69 × 59 and its margin
        // is uneven, 2 wide by 3 high.
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.DoubleBody].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.DoubleBody].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 8));
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.DoubleBody].Add(KEY_SIZE, new System.Drawing.Size(69, 59));
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.DoubleBody].Add(MARGIN, new System.Drawing.Size(2, 3));

        // Self100 is a square 10 × 10 = 100 grid with 130 × 92 keys. It is the only CL5000 entry
        // with a 0 × 0 margin.
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Self100].Add(PLU_COUNT_PER_PAGE, 100);
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Self100].Add(KEYPAD_SIZE, new System.Drawing.Size(10, 10));
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Self100].Add(KEY_SIZE, new System.Drawing.Size(130, 92));
        m_dicKeypadInfo[ScaleModel.CL5000][ScaleType.Self100].Add(MARGIN, new System.Drawing.Size(0, 0));

        // CL5000J registers the CL5000 types except Self100, so (CL5000J, Self100) fails at the
        // type check. The five filled entries below repeat the CL5000 values, but each is its own
        // dictionary, so editing one model's entry does not change the other's.
        m_dicKeypadInfo.Add(ScaleModel.CL5000J, new Dictionary<ScaleType, Dictionary<string, object>>());
        m_dicKeypadInfo[ScaleModel.CL5000J].Add(ScaleType.None, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5000J].Add(ScaleType.Bench, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5000J].Add(ScaleType.Pole, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5000J].Add(ScaleType.Hanging, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5000J].Add(ScaleType.Self, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5000J].Add(ScaleType.DoubleBody, new Dictionary<string, object>());

        // Same values as CL5000 Bench: 8 × 6 = 48, with 62 × 58 keys.
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Bench].Add(PLU_COUNT_PER_PAGE, 48);
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Bench].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 6));
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Bench].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Bench].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Pole].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Pole].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 9));
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Pole].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Pole].Add(MARGIN, new System.Drawing.Size(2, 2));

        // Same values as CL5000 Hanging: 9 × 8 = 72, with 75 × 65 keys and a 4 × 5 margin.
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Hanging].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Hanging].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 8));
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Hanging].Add(KEY_SIZE, new System.Drawing.Size(75, 65));
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Hanging].Add(MARGIN, new System.Drawing.Size(4, 5));

        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Self].Add(PLU_COUNT_PER_PAGE, 42);
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Self].Add(KEYPAD_SIZE, new System.Drawing.Size(7, 6));
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Self].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.Self].Add(MARGIN, new System.Drawing.Size(2, 2));

        // Same values as CL5000 DoubleBody: 9 × 8 = 72, with 69 × 59 keys and a 2 × 3 margin.
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.DoubleBody].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.DoubleBody].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 8));
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.DoubleBody].Add(KEY_SIZE, new System.Drawing.Size(69, 59));
        m_dicKeypadInfo[ScaleModel.CL5000J][ScaleType.DoubleBody].Add(MARGIN, new System.Drawing.Size(2, 3));

        // CL5200 adds two types of its own, CL5200_Bencn_9x6 and CL5200_Hanging_12x6, to the
        // Bench, Pole, Hanging, Self and DoubleBody set. It does not register Self100.
        m_dicKeypadInfo.Add(ScaleModel.CL5200, new Dictionary<ScaleType, Dictionary<string, object>>());
        m_dicKeypadInfo[ScaleModel.CL5200].Add(ScaleType.None, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5200].Add(ScaleType.Bench, new Dictionary<string, object>());
        // The enum member is spelled CL5200_Bencn_9x6 exactly as written. Any reference to it must
        // use that spelling, or it will not compile against ScaleType.
        m_dicKeypadInfo[ScaleModel.CL5200].Add(ScaleType.CL5200_Bencn_9x6, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5200].Add(ScaleType.Pole, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5200].Add(ScaleType.Hanging, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5200].Add(ScaleType.Self, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5200].Add(ScaleType.DoubleBody, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5200].Add(ScaleType.CL5200_Hanging_12x6, new Dictionary<string, object>());

        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Bench].Add(PLU_COUNT_PER_PAGE, 48);
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Bench].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 6));
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Bench].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Bench].Add(MARGIN, new System.Drawing.Size(2, 2));

        // This bench variant uses 9 × 6 = 54 per page, with the smallest keys of any CL5200 entry,
        // 53 × 46.
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.CL5200_Bencn_9x6].Add(PLU_COUNT_PER_PAGE, 54);
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.CL5200_Bencn_9x6].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 6));
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.CL5200_Bencn_9x6].Add(KEY_SIZE, new System.Drawing.Size(53, 46));
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.CL5200_Bencn_9x6].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Pole].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Pole].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 9));
        // CL5200 Pole keeps the 8 × 9 = 72 grid but uses 60 × 57 keys. CL5000, CL5000J, CL5500 and
        // CL7000 all use 62 × 58 for Pole.
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Pole].Add(KEY_SIZE, new System.Drawing.Size(60, 57));
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Pole].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Hanging].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Hanging].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 8));
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Hanging].Add(KEY_SIZE, new System.Drawing.Size(75, 65));
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Hanging].Add(MARGIN, new System.Drawing.Size(4, 5));

        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Self].Add(PLU_COUNT_PER_PAGE, 42);
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Self].Add(KEYPAD_SIZE, new System.Drawing.Size(7, 6));
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Self].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.Self].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.DoubleBody].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.DoubleBody].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 8));
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.DoubleBody].Add(KEY_SIZE, new System.Drawing.Size(69, 59));
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.DoubleBody].Add(MARGIN, new System.Drawing.Size(2, 3));

        // This is the widest grid among the CL5000-family models: 12 × 6 = 72 per page, with
        // square 62 × 62 keys.
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.CL5200_Hanging_12x6].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.CL5200_Hanging_12x6].Add(KEYPAD_SIZE, new System.Drawing.Size(12, 6));
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.CL5200_Hanging_12x6].Add(KEY_SIZE, new System.Drawing.Size(62, 62));
        m_dicKeypadInfo[ScaleModel.CL5200][ScaleType.CL5200_Hanging_12x6].Add(MARGIN, new System.Drawing.Size(2, 2));

        // CL5200J registers only None, CL5200_Bencn_9x6 and Pole. Bench, Hanging, Self, DoubleBody
        // and the 12 × 6 type are therefore absent for it, and lookups for them return false or
        // null.
        m_dicKeypadInfo.Add(ScaleModel.CL5200J, new Dictionary<ScaleType, Dictionary<string, object>>());
        m_dicKeypadInfo[ScaleModel.CL5200J].Add(ScaleType.None, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5200J].Add(ScaleType.CL5200_Bencn_9x6, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5200J].Add(ScaleType.Pole, new Dictionary<string, object>());

        // Same values as CL5200's 9 × 6 entry: 54 per page, with 53 × 46 keys.
        m_dicKeypadInfo[ScaleModel.CL5200J][ScaleType.CL5200_Bencn_9x6].Add(PLU_COUNT_PER_PAGE, 54);
        m_dicKeypadInfo[ScaleModel.CL5200J][ScaleType.CL5200_Bencn_9x6].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 6));
        m_dicKeypadInfo[ScaleModel.CL5200J][ScaleType.CL5200_Bencn_9x6].Add(KEY_SIZE, new System.Drawing.Size(53, 46));
        m_dicKeypadInfo[ScaleModel.CL5200J][ScaleType.CL5200_Bencn_9x6].Add(MARGIN, new System.Drawing.Size(2, 2));

        // Same values as CL5200 Pole, including the 60 × 57 key size.
        m_dicKeypadInfo[ScaleModel.CL5200J][ScaleType.Pole].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5200J][ScaleType.Pole].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 9));
        m_dicKeypadInfo[ScaleModel.CL5200J][ScaleType.Pole].Add(KEY_SIZE, new System.Drawing.Size(60, 57));
        m_dicKeypadInfo[ScaleModel.CL5200J][ScaleType.Pole].Add(MARGIN, new System.Drawing.Size(2, 2));

        // CL5500 registers the full CL5000 set plus CL5200_Hanging_12x6. A type key does not need
        // to share a prefix with the model it sits under, so a ScaleType member can be reused
        // under several models.
        m_dicKeypadInfo.Add(ScaleModel.CL5500, new Dictionary<ScaleType, Dictionary<string, object>>());
        m_dicKeypadInfo[ScaleModel.CL5500].Add(ScaleType.None, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5500].Add(ScaleType.Bench, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5500].Add(ScaleType.Pole, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5500].Add(ScaleType.Hanging, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5500].Add(ScaleType.Self, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5500].Add(ScaleType.DoubleBody, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5500].Add(ScaleType.Self100, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL5500].Add(ScaleType.CL5200_Hanging_12x6, new Dictionary<string, object>());

        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Bench].Add(PLU_COUNT_PER_PAGE, 48);
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Bench].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 6));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Bench].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Bench].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Pole].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Pole].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 9));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Pole].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Pole].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Hanging].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Hanging].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 8));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Hanging].Add(KEY_SIZE, new System.Drawing.Size(75, 65));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Hanging].Add(MARGIN, new System.Drawing.Size(4, 5));

        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Self].Add(PLU_COUNT_PER_PAGE, 42);
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Self].Add(KEYPAD_SIZE, new System.Drawing.Size(7, 6));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Self].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Self].Add(MARGIN, new System.Drawing.Size(2, 2));

        // CL5500 DoubleBody starts from the same four properties as the other DoubleBody entries,
        // 9 × 8 = 72 with 69 × 59 keys, then adds two sizes that appear nowhere else.
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.DoubleBody].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.DoubleBody].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 8));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.DoubleBody].Add(KEY_SIZE, new System.Drawing.Size(69, 59));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.DoubleBody].Add(MARGIN, new System.Drawing.Size(2, 3));
        // FUNCTION_KEY_KEYPAD_SIZE (4 × 1) and EXTENSION_KEY_KEYPAD_SIZE (1 × 6) are stored only
        // for this model and type. For every other pair, these property lookups return false or
        // null.
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.DoubleBody].Add(FUNCTION_KEY_KEYPAD_SIZE, new System.Drawing.Size(4, 1));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.DoubleBody].Add(EXTENSION_KEY_KEYPAD_SIZE, new System.Drawing.Size(1, 6));

        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Self100].Add(PLU_COUNT_PER_PAGE, 100);
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Self100].Add(KEYPAD_SIZE, new System.Drawing.Size(10, 10));
        // CL5500 Self100 keeps the 10 × 10 = 100 grid and zero margin but stores 135 × 95 keys.
        // CL5000 stores 130 × 92.
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Self100].Add(KEY_SIZE, new System.Drawing.Size(135, 95));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.Self100].Add(MARGIN, new System.Drawing.Size(0, 0));

        // This is a separate dictionary from the CL5200 entry for the same ScaleType, with
        // identical values: 12 × 6 = 72 per page, 62 × 62 keys and a 2 × 2 margin.
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.CL5200_Hanging_12x6].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.CL5200_Hanging_12x6].Add(KEYPAD_SIZE, new System.Drawing.Size(12, 6));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.CL5200_Hanging_12x6].Add(KEY_SIZE, new System.Drawing.Size(62, 62));
        m_dicKeypadInfo[ScaleModel.CL5500][ScaleType.CL5200_Hanging_12x6].Add(MARGIN, new System.Drawing.Size(2, 2));

        // CL7000 registers the same six types as CL5000J, and its five filled entries repeat the
        // CL5000J values one for one.
        m_dicKeypadInfo.Add(ScaleModel.CL7000, new Dictionary<ScaleType, Dictionary<string, object>>());
        m_dicKeypadInfo[ScaleModel.CL7000].Add(ScaleType.None, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL7000].Add(ScaleType.Bench, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL7000].Add(ScaleType.Pole, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL7000].Add(ScaleType.Hanging, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL7000].Add(ScaleType.Self, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL7000].Add(ScaleType.DoubleBody, new Dictionary<string, object>());

        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Bench].Add(PLU_COUNT_PER_PAGE, 48);
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Bench].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 6));
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Bench].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Bench].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Pole].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Pole].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 9));
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Pole].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Pole].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Hanging].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Hanging].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 8));
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Hanging].Add(KEY_SIZE, new System.Drawing.Size(75, 65));
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Hanging].Add(MARGIN, new System.Drawing.Size(4, 5));

        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Self].Add(PLU_COUNT_PER_PAGE, 42);
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Self].Add(KEYPAD_SIZE, new System.Drawing.Size(7, 6));
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Self].Add(KEY_SIZE, new System.Drawing.Size(62, 58));
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.Self].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.DoubleBody].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.DoubleBody].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 8));
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.DoubleBody].Add(KEY_SIZE, new System.Drawing.Size(69, 59));
        m_dicKeypadInfo[ScaleModel.CL7000][ScaleType.DoubleBody].Add(MARGIN, new System.Drawing.Size(2, 3));

        // CL7200 registers Pole, DoubleBody and five CL7200-specific types besides None.
        // DoubleBody is registered but given no properties, so it behaves like None in lookups.
        m_dicKeypadInfo.Add(ScaleModel.CL7200, new Dictionary<ScaleType, Dictionary<string, object>>());
        m_dicKeypadInfo[ScaleModel.CL7200].Add(ScaleType.None, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL7200].Add(ScaleType.Pole, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL7200].Add(ScaleType.CL7200_Self_6x3, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL7200].Add(ScaleType.CL7200_Self_7x4, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL7200].Add(ScaleType.CL7200_Self_8x5, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL7200].Add(ScaleType.CL7200_Self_9x6, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL7200].Add(ScaleType.DoubleBody, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL7200].Add(ScaleType.CL7200_Self_Alphabet_8x4, new Dictionary<string, object>());

        // CL7200 Pole is the only Pole entry that also stores PAGE_COUNT, here 2. Its keys are 96
        // × 60, much wider than other Pole entries, on the usual 8 × 9 = 72 grid.
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.Pole].Add(PAGE_COUNT, 2);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.Pole].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.Pole].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 9));
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.Pole].Add(KEY_SIZE, new System.Drawing.Size(96, 60));
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.Pole].Add(MARGIN, new System.Drawing.Size(2, 2));

        // The four numbered CL7200 self types add CATEGORY_MAX, always 4, and PAGE_COUNT.
        // PAGE_COUNT falls as the grid grows: 6 × 3 = 18 stores 11, 7 × 4 = 28 stores 7, 8 × 5 =
        // 40 stores 5, and 9 × 6 = 54 stores 3.
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_6x3].Add(CATEGORY_MAX, 4);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_6x3].Add(PAGE_COUNT, 11);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_6x3].Add(PLU_COUNT_PER_PAGE, 18);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_6x3].Add(KEYPAD_SIZE, new System.Drawing.Size(6, 3));
        // The four CL7200 self grids shrink their keys as the grid grows: 176 × 178 for 6 × 3, 140
        // × 129 for 7 × 4, 124 × 106 for 8 × 5 and 110 × 88 for 9 × 6. The same four key sizes
        // recur throughout the CL8000 block.
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_6x3].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_6x3].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_7x4].Add(CATEGORY_MAX, 4);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_7x4].Add(PAGE_COUNT, 7);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_7x4].Add(PLU_COUNT_PER_PAGE, 28);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_7x4].Add(KEYPAD_SIZE, new System.Drawing.Size(7, 4));
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_7x4].Add(KEY_SIZE, new System.Drawing.Size(140, 129));
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_7x4].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_8x5].Add(CATEGORY_MAX, 4);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_8x5].Add(PAGE_COUNT, 5);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_8x5].Add(PLU_COUNT_PER_PAGE, 40);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_8x5].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 5));
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_8x5].Add(KEY_SIZE, new System.Drawing.Size(124, 106));
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_8x5].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_9x6].Add(CATEGORY_MAX, 4);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_9x6].Add(PAGE_COUNT, 3);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_9x6].Add(PLU_COUNT_PER_PAGE, 54);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_9x6].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 6));
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_9x6].Add(KEY_SIZE, new System.Drawing.Size(110, 88));
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_9x6].Add(MARGIN, new System.Drawing.Size(2, 2));

        // This entry stores no CATEGORY_MAX, and its PAGE_COUNT of 32 is the highest among the
        // CL7200 entries. Its PLU_COUNT_PER_PAGE of 192 is not the grid product, which is 8 × 4 =
        // 32, so the two properties give different numbers for this type.
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_Alphabet_8x4].Add(PAGE_COUNT, 32);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_Alphabet_8x4].Add(PLU_COUNT_PER_PAGE, 192);
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_Alphabet_8x4].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 4));
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_Alphabet_8x4].Add(KEY_SIZE, new System.Drawing.Size(124, 106));
        m_dicKeypadInfo[ScaleModel.CL7200][ScaleType.CL7200_Self_Alphabet_8x4].Add(MARGIN, new System.Drawing.Size(2, 2));

        // CL8000 registers 36 types and, unlike every other model with types, no ScaleType.None
        // entry. A (CL8000, None) lookup therefore fails at the type check instead of the property
        // check. The last eight types registered here get their properties only after CN1, near
        // the end of the constructor, so this registration must stay above that block.
        m_dicKeypadInfo.Add(ScaleModel.CL8000, new Dictionary<ScaleType, Dictionary<string, object>>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Self_8x5, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Self_7x4, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Self_6x3, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Self_5x3, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Self_4x2, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Self_3x2, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Self_2x1, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Self_1x1, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_15in_fixed_3x2, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_15in_fixed_4x3, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_15in_fixed_5x4, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_15in_fixed_7x5, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_15in_fixed_8x6, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_15in_full_4x2, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_15in_full_5x3, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_15in_full_7x4, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_15in_full_9x6, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_15in_full_11x7, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_10in_fixed_2x2, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_10in_fixed_3x3, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_10in_fixed_4x5, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_10in_fixed_5x6, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_10in_full_3x2, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_10in_full_4x3, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_10in_full_5x4, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_10in_full_6x4, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_10in_full_7x5, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_Standard_10in_full_8x6, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CL8000].Add(ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2, new Dictionary<string, object>());

        // Every CL8000 entry stores 99 for both CATEGORY_MAX and PAGE_COUNT, whatever its grid.
        // These are the highest values of these two properties in the table.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_8x5].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_8x5].Add(PAGE_COUNT, 99);
        // The self entries follow the product rule from 8 × 5 = 40 down to 1 × 1 = 1. Their keys
        // grow as the grid shrinks, using the same key sizes as the CL7200 self grids.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_8x5].Add(PLU_COUNT_PER_PAGE, 40);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_8x5].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 5));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_8x5].Add(KEY_SIZE, new System.Drawing.Size(124, 106));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_8x5].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_7x4].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_7x4].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_7x4].Add(PLU_COUNT_PER_PAGE, 28);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_7x4].Add(KEYPAD_SIZE, new System.Drawing.Size(7, 4));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_7x4].Add(KEY_SIZE, new System.Drawing.Size(140, 129));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_7x4].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_6x3].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_6x3].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_6x3].Add(PLU_COUNT_PER_PAGE, 18);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_6x3].Add(KEYPAD_SIZE, new System.Drawing.Size(6, 3));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_6x3].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_6x3].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_5x3].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_5x3].Add(PAGE_COUNT, 99);
        // 5 × 3 = 15 per page, using the 176 × 178 key size shared with the 6 × 3, 4 × 2 and 3 × 2
        // entries.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_5x3].Add(PLU_COUNT_PER_PAGE, 15);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_5x3].Add(KEYPAD_SIZE, new System.Drawing.Size(5, 3));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_5x3].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_5x3].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_4x2].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_4x2].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_4x2].Add(PLU_COUNT_PER_PAGE, 8);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_4x2].Add(KEYPAD_SIZE, new System.Drawing.Size(4, 2));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_4x2].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_4x2].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_3x2].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_3x2].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_3x2].Add(PLU_COUNT_PER_PAGE, 6);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_3x2].Add(KEYPAD_SIZE, new System.Drawing.Size(3, 2));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_3x2].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_3x2].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_2x1].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_2x1].Add(PAGE_COUNT, 99);
        // The 2 × 1 grid holds 2 keys. It and the 1 × 1 entry are the only ones whose key sizes
        // are not shared with another entry.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_2x1].Add(PLU_COUNT_PER_PAGE, 2);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_2x1].Add(KEYPAD_SIZE, new System.Drawing.Size(2, 1));
        // Convert.ToInt32 on a double rounds to the nearest integer. These arguments are already
        // whole, so the stored size is exactly 264 × 267, the same as writing the integers
        // directly.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_2x1].Add(KEY_SIZE, new System.Drawing.Size(Convert.ToInt32(264.0d), Convert.ToInt32(267.0d)));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_2x1].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_1x1].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_1x1].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_1x1].Add(PLU_COUNT_PER_PAGE, 1);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_1x1].Add(KEYPAD_SIZE, new System.Drawing.Size(1, 1));
        // Same conversion as above: the single key is stored as 352 × 356.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_1x1].Add(KEY_SIZE, new System.Drawing.Size(Convert.ToInt32(352.0d), Convert.ToInt32(356.0d)));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Self_1x1].Add(MARGIN, new System.Drawing.Size(2, 2));

        // The 15-inch fixed 3 × 2 entry stores the same count, grid, key and margin as Self_3x2: 6
        // per page, with 176 × 178 keys.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_3x2].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_3x2].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_3x2].Add(PLU_COUNT_PER_PAGE, 6);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_3x2].Add(KEYPAD_SIZE, new System.Drawing.Size(3, 2));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_3x2].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_3x2].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_4x3].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_4x3].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_4x3].Add(PLU_COUNT_PER_PAGE, 12);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_4x3].Add(KEYPAD_SIZE, new System.Drawing.Size(4, 3));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_4x3].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_4x3].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_5x4].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_5x4].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_5x4].Add(PLU_COUNT_PER_PAGE, 20);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_5x4].Add(KEYPAD_SIZE, new System.Drawing.Size(5, 4));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_5x4].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_5x4].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_7x5].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_7x5].Add(PAGE_COUNT, 99);
        // 7 × 5 = 35 per page. From this grid size upward, the key steps down to 140 × 129 and
        // then 124 × 106 for 8 × 6 = 48.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_7x5].Add(PLU_COUNT_PER_PAGE, 35);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_7x5].Add(KEYPAD_SIZE, new System.Drawing.Size(7, 5));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_7x5].Add(KEY_SIZE, new System.Drawing.Size(140, 129));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_7x5].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_8x6].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_8x6].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_8x6].Add(PLU_COUNT_PER_PAGE, 48);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_8x6].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 6));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_8x6].Add(KEY_SIZE, new System.Drawing.Size(124, 106));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_fixed_8x6].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_4x2].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_4x2].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_4x2].Add(PLU_COUNT_PER_PAGE, 8);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_4x2].Add(KEYPAD_SIZE, new System.Drawing.Size(4, 2));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_4x2].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_4x2].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_5x3].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_5x3].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_5x3].Add(PLU_COUNT_PER_PAGE, 15);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_5x3].Add(KEYPAD_SIZE, new System.Drawing.Size(5, 3));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_5x3].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_5x3].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_7x4].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_7x4].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_7x4].Add(PLU_COUNT_PER_PAGE, 28);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_7x4].Add(KEYPAD_SIZE, new System.Drawing.Size(7, 4));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_7x4].Add(KEY_SIZE, new System.Drawing.Size(140, 129));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_7x4].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_9x6].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_9x6].Add(PAGE_COUNT, 99);
        // The 15-inch full 9 × 6 entry uses 54 per page and the 110 × 88 key, the same pairing as
        // CL7200_Self_9x6.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_9x6].Add(PLU_COUNT_PER_PAGE, 54);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_9x6].Add(KEYPAD_SIZE, new System.Drawing.Size(9, 6));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_9x6].Add(KEY_SIZE, new System.Drawing.Size(110, 88));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_9x6].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_11x7].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_11x7].Add(PAGE_COUNT, 99);
        // 11 × 7 = 77 is the largest product-rule count in CL8000, and its 90 × 75 key is the
        // smallest key size stored under CL8000.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_11x7].Add(PLU_COUNT_PER_PAGE, 77);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_11x7].Add(KEYPAD_SIZE, new System.Drawing.Size(11, 7));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_11x7].Add(KEY_SIZE, new System.Drawing.Size(90, 75));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_15in_full_11x7].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_2x2].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_2x2].Add(PAGE_COUNT, 99);
        // The 10-inch fixed 2 × 2 entry holds 4 keys at 176 × 178.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_2x2].Add(PLU_COUNT_PER_PAGE, 4);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_2x2].Add(KEYPAD_SIZE, new System.Drawing.Size(2, 2));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_2x2].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_2x2].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_3x3].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_3x3].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_3x3].Add(PLU_COUNT_PER_PAGE, 9);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_3x3].Add(KEYPAD_SIZE, new System.Drawing.Size(3, 3));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_3x3].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_3x3].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_4x5].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_4x5].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_4x5].Add(PLU_COUNT_PER_PAGE, 20);
        // Grid dimensions follow the name, so this entry stores width 4 and height 5 (20 keys)
        // with 140 × 129 keys. The 10-inch full 5 × 4 entry stores the same 20 as 5 × 4, with
        // larger 176 × 178 keys, so code comparing grids must compare both axes, not just the
        // product.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_4x5].Add(KEYPAD_SIZE, new System.Drawing.Size(4, 5));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_4x5].Add(KEY_SIZE, new System.Drawing.Size(140, 129));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_4x5].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_5x6].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_5x6].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_5x6].Add(PLU_COUNT_PER_PAGE, 30);
        // 5 × 6 = 30 per page, with 124 × 106 keys.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_5x6].Add(KEYPAD_SIZE, new System.Drawing.Size(5, 6));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_5x6].Add(KEY_SIZE, new System.Drawing.Size(124, 106));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_fixed_5x6].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_3x2].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_3x2].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_3x2].Add(PLU_COUNT_PER_PAGE, 6);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_3x2].Add(KEYPAD_SIZE, new System.Drawing.Size(3, 2));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_3x2].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_3x2].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_4x3].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_4x3].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_4x3].Add(PLU_COUNT_PER_PAGE, 12);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_4x3].Add(KEYPAD_SIZE, new System.Drawing.Size(4, 3));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_4x3].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_4x3].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_5x4].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_5x4].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_5x4].Add(PLU_COUNT_PER_PAGE, 20);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_5x4].Add(KEYPAD_SIZE, new System.Drawing.Size(5, 4));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_5x4].Add(KEY_SIZE, new System.Drawing.Size(176, 178));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_5x4].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_6x4].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_6x4].Add(PAGE_COUNT, 99);
        // 6 × 4 = 24 per page, with 140 × 129 keys.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_6x4].Add(PLU_COUNT_PER_PAGE, 24);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_6x4].Add(KEYPAD_SIZE, new System.Drawing.Size(6, 4));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_6x4].Add(KEY_SIZE, new System.Drawing.Size(140, 129));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_6x4].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_7x5].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_7x5].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_7x5].Add(PLU_COUNT_PER_PAGE, 35);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_7x5].Add(KEYPAD_SIZE, new System.Drawing.Size(7, 5));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_7x5].Add(KEY_SIZE, new System.Drawing.Size(140, 129));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_7x5].Add(MARGIN, new System.Drawing.Size(2, 2));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_8x6].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_8x6].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_8x6].Add(PLU_COUNT_PER_PAGE, 48);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_8x6].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 6));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_8x6].Add(KEY_SIZE, new System.Drawing.Size(124, 106));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_Standard_10in_full_8x6].Add(MARGIN, new System.Drawing.Size(2, 2));

        // CN1 registers only None and Pole. Its Pole entry uses the 8 × 9 = 72 grid with 55 × 60
        // keys.
        m_dicKeypadInfo.Add(ScaleModel.CN1, new Dictionary<ScaleType, Dictionary<string, object>>());
        m_dicKeypadInfo[ScaleModel.CN1].Add(ScaleType.None, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CN1].Add(ScaleType.Pole, new Dictionary<string, object>());
        m_dicKeypadInfo[ScaleModel.CN1][ScaleType.Pole].Add(PLU_COUNT_PER_PAGE, 72);
        m_dicKeypadInfo[ScaleModel.CN1][ScaleType.Pole].Add(KEYPAD_SIZE, new System.Drawing.Size(8, 9));
        m_dicKeypadInfo[ScaleModel.CN1][ScaleType.Pole].Add(KEY_SIZE, new System.Drawing.Size(55, 60));
        m_dicKeypadInfo[ScaleModel.CN1][ScaleType.Pole].Add(MARGIN, new System.Drawing.Size(2, 2));

        // Addtional ScaleModel.CL8000
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5].Add(CATEGORY_MAX, 99);
        // This block fills the eight extended CL8000 types registered earlier. Each adds
        // FIXED_KEY_COUNT and FIXED_KEY_SIZE, which appear nowhere else. Their stored KEYPAD_SIZE
        // and PLU_COUNT_PER_PAGE do not follow the names or the product rule. This type, named
        // 7x5, stores a 7 × 6 grid (42 cells) and a count of 45.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5].Add(PAGE_COUNT, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5].Add(PLU_COUNT_PER_PAGE, 45);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5].Add(KEYPAD_SIZE, new System.Drawing.Size(7, 6));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5].Add(KEY_SIZE, new System.Drawing.Size(130, 110));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5].Add(MARGIN, new System.Drawing.Size(2, 2));
        // The 15-inch extended entries store FIXED_KEY_COUNT 10. The 10-inch ones further down
        // store 6.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5].Add(FIXED_KEY_COUNT, 10);
        // The four 15-inch extended entries store nearly equal fixed-key sizes: 90 × 80 here and
        // for 5x3, 89 × 80 for 6x4 and 91 × 80 for 4x2.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5].Add(FIXED_KEY_SIZE, new System.Drawing.Size(90, 80));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4].Add(PAGE_COUNT, 99);
        // The type named 6x4 stores a 6 × 5 grid (30 cells) and a count of 34, with 150 × 130
        // keys.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4].Add(PLU_COUNT_PER_PAGE, 34);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4].Add(KEYPAD_SIZE, new System.Drawing.Size(6, 5));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4].Add(KEY_SIZE, new System.Drawing.Size(150, 130));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4].Add(MARGIN, new System.Drawing.Size(2, 2));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4].Add(FIXED_KEY_COUNT, 10);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4].Add(FIXED_KEY_SIZE, new System.Drawing.Size(89, 80));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3].Add(PAGE_COUNT, 99);
        // The type named 5x3 stores a 5 × 4 grid (20 cells) and a count of 25, with 182 × 160
        // keys.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3].Add(PLU_COUNT_PER_PAGE, 25);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3].Add(KEYPAD_SIZE, new System.Drawing.Size(5, 4));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3].Add(KEY_SIZE, new System.Drawing.Size(182, 160));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3].Add(MARGIN, new System.Drawing.Size(2, 2));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3].Add(FIXED_KEY_COUNT, 10);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3].Add(FIXED_KEY_SIZE, new System.Drawing.Size(90, 80));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2].Add(PAGE_COUNT, 99);
        // The type named 4x2 stores a 4 × 3 grid (12 cells) and a count of 18. Its 232 × 210 keys
        // are the largest in the extended set.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2].Add(PLU_COUNT_PER_PAGE, 18);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2].Add(KEYPAD_SIZE, new System.Drawing.Size(4, 3));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2].Add(KEY_SIZE, new System.Drawing.Size(232, 210));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2].Add(MARGIN, new System.Drawing.Size(2, 2));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2].Add(FIXED_KEY_COUNT, 10);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2].Add(FIXED_KEY_SIZE, new System.Drawing.Size(91, 80));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4].Add(PAGE_COUNT, 99);
        // The first 10-inch extended entry, named 5x4, stores a 5 × 5 grid (25 cells) and a count
        // of 26. Its fixed key is 125 × 100, while the other three 10-inch entries use 123 × 100.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4].Add(PLU_COUNT_PER_PAGE, 26);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4].Add(KEYPAD_SIZE, new System.Drawing.Size(5, 5));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4].Add(KEY_SIZE, new System.Drawing.Size(151, 130));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4].Add(MARGIN, new System.Drawing.Size(2, 2));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4].Add(FIXED_KEY_COUNT, 6);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4].Add(FIXED_KEY_SIZE, new System.Drawing.Size(125, 100));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4].Add(PAGE_COUNT, 99);
        // The type named 4x4 stores a 4 × 5 grid (20 cells) and a count of 22, with 189 × 130
        // keys.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4].Add(PLU_COUNT_PER_PAGE, 22);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4].Add(KEYPAD_SIZE, new System.Drawing.Size(4, 5));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4].Add(KEY_SIZE, new System.Drawing.Size(189, 130));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4].Add(MARGIN, new System.Drawing.Size(2, 2));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4].Add(FIXED_KEY_COUNT, 6);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4].Add(FIXED_KEY_SIZE, new System.Drawing.Size(123, 100));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3].Add(PAGE_COUNT, 99);
        // The type named 3x3 stores a 3 × 4 grid (12 cells) and a count of 15, with 249 × 170
        // keys.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3].Add(PLU_COUNT_PER_PAGE, 15);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3].Add(KEYPAD_SIZE, new System.Drawing.Size(3, 4));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3].Add(KEY_SIZE, new System.Drawing.Size(249, 170));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3].Add(MARGIN, new System.Drawing.Size(2, 2));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3].Add(FIXED_KEY_COUNT, 6);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3].Add(FIXED_KEY_SIZE, new System.Drawing.Size(123, 100));

        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2].Add(CATEGORY_MAX, 99);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2].Add(PAGE_COUNT, 99);
        // The type named 3x2 stores a 3 × 3 grid (9 cells) and a count of 12. It shares the 249
        // width with 3x3 but uses a taller 220 key.
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2].Add(PLU_COUNT_PER_PAGE, 12);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2].Add(KEYPAD_SIZE, new System.Drawing.Size(3, 3));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2].Add(KEY_SIZE, new System.Drawing.Size(249, 220));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2].Add(MARGIN, new System.Drawing.Size(2, 2));
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2].Add(FIXED_KEY_COUNT, 6);
        m_dicKeypadInfo[ScaleModel.CL8000][ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2].Add(FIXED_KEY_SIZE, new System.Drawing.Size(123, 100));
    }

    /// <summary>
    /// Looks up one property without throwing for an absent model, type or name. It returns true
    /// and the stored value only when all three levels hold the key. For example, (CL5000, Bench,
    /// KEY_SIZE) yields true and a boxed Size of 62 × 58. (CL8000, None, KEY_SIZE) yields false at
    /// the type level, and (CL5000, Bench, PAGE_COUNT) yields false at the property level.
    /// </summary>
    public static bool TryGet(ScaleModel model, ScaleType type, string strProperty, out object data)
    {
        // An out parameter must be assigned on every path, so data starts as null. The false
        // branch then returns it unchanged.
        data = null;
        // The && operators short-circuit from left to right, so each indexer is reached only after
        // ContainsKey has confirmed the key at that level. That is what keeps an absent model or
        // type from throwing KeyNotFoundException. A hit costs the three checks plus the repeated
        // indexing on the next line.
        if (m_dicKeypadInfo.ContainsKey(model) && m_dicKeypadInfo[model].ContainsKey(type) && m_dicKeypadInfo[model][type].ContainsKey(strProperty))
        {
            // The value comes back boxed. Unboxing it, for example with (System.Drawing.Size)data,
            // gives the caller a copy of the struct, so changing that copy leaves the table as it
            // was.
            data = m_dicKeypadInfo[model][type][strProperty];
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs the same three-level check as TryGet but returns null when any level is absent. A
    /// caller cannot tell an absent entry from a stored null, though the constructor stores none. A
    /// direct unboxing cast such as (int)Get(CL5000, Bench, PAGE_COUNT) throws
    /// NullReferenceException, because that property is absent there. Pattern matching with is int,
    /// or calling TryGet, avoids that.
    /// </summary>
    public static object Get(ScaleModel model, ScaleType type, string strProperty)
    {
        // Null is the result for every miss, because the assignment below only runs when all three
        // keys are present.
        object data = null;
        // This is the same short-circuit chain as in TryGet, so only present keys ever reach the
        // indexers.
        if (m_dicKeypadInfo.ContainsKey(model) && m_dicKeypadInfo[model].ContainsKey(type) && m_dicKeypadInfo[model][type].ContainsKey(strProperty))
        {
            data = m_dicKeypadInfo[model][type][strProperty];
        }

        // This returns either the stored boxed value or the initial null. There is no other
        // outcome, and no exception comes from the lookup itself.
        return data;
    }
}
