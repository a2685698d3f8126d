/*
 * Checks three rules the wrapper rests on. An engine error reaches C# as a CIDRSException carrying
 * the engine's error code and the name of the engine function that failed. CIDRSObjArray edits,
 * for objects and for enum values, reach the engine's array in order. Two wrappers got from one
 * getter reach one engine object, which s_compare tests with the library's internal comparer,
 * created by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IDRSNET;
using Xunit;

namespace IDRSNET.Tests
{
    /// <summary>
    /// The rules every job rests on: engine errors, the engine's arrays, and object identity.
    /// </summary>
    public class CoreTests
    {
        // CIDRSObjeCompare is internal: the comparer the library uses to tell whether two handles reach one object.
        private static readonly IEqualityComparer<CIDRSObj> s_compare =
            (IEqualityComparer<CIDRSObj>)Activator.CreateInstance(typeof(CIDRSObj).Assembly.GetType("IDRSNET.CIDRSObjeCompare"), true);

        [Fact]
        public void EngineErrorReachesCSharpWithItsCodeAndSource()
        {
            // A folder named by a new GUID does not exist, so the logger cannot open its file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "log.txt");

            CIDRSException ex = Assert.Throws<CIDRSException>(() => new CFileLogger(path));
            Assert.Equal(IDRS_ERROR.IDRS_ERROR_FILE_OPEN, ex.ErrorCode);
            // SourceFile names the engine function that failed.
            Assert.Equal("CFileLogger_Create", ex.SourceFile);

            using CIDRSLicense license = new CIDRSLicense();
            // A new license has no extensions, so index 0 is already out of range.
            ex = Assert.Throws<CIDRSException>(() => license.GetExtensionAt(0));
            Assert.Equal(IDRS_ERROR.IDRS_ERROR_OUT_OF_RANGE, ex.ErrorCode);
            Assert.Equal("CIDRSLicense_GetExtensionAt", ex.SourceFile);
        }

        [Fact]
        public void ObjArrayAddsInsertsSetsAndRemovesThroughTheEngineArray()
        {
            using CIDRS idrs = new CIDRS();
            CPageWord a = new CPageWord(), b = new CPageWord(), c = new CPageWord();
            CIDRSObjArray<CPageWord> words = new CIDRSObjArray<CPageWord> { a, b };
            words.Insert(0, c);     // c a b
            words[2] = c;           // c a c
            words.RemoveAt(0);      // a c
            words.Add(b);           // a c b
            CPageTextLine line = new CPageTextLine();
            // Reading the array back gives new wrappers, so elements are compared with s_compare
            // rather than by reference.
            line.Words = words;

            CIDRSObjArray<CPageWord> back = line.Words;
            Assert.Equal(3, back.Count);
            Assert.True(s_compare.Equals(a, back[0]));
            Assert.True(s_compare.Equals(c, back[1]));
            Assert.True(s_compare.Equals(b, back[2]));

            // Traced: French; English inserted first; Spanish appended; index 2 overwritten with
            // German; French removed, leaving English, German.
            CIDRSObjArray<Language> languages = new CIDRSObjArray<Language> { Language.French };
            languages.Insert(0, Language.English);
            languages.Add(Language.Spanish);
            languages[2] = Language.German;
            Assert.True(languages.Remove(Language.French));
            CPageAnalysisParams analysis = new CPageAnalysisParams();
            analysis.AllowedLanguages = languages;
            Assert.Equal(new[] { Language.English, Language.German }, analysis.AllowedLanguages);
        }

        [Fact]
        public void ObjectReadTwiceThroughAGetterIsTheSameObject()
        {
            CPageTextLine line = new CPageTextLine(), other = new CPageTextLine();
            line.BoundingPolygon = new CPolygon(new CIDRSRect(0, 0, 10, 10));
            // The same rectangle on another line shows the comparer tests identity, not equal
            // geometry.
            other.BoundingPolygon = new CPolygon(new CIDRSRect(0, 0, 10, 10));

            CPolygon first = line.BoundingPolygon, again = line.BoundingPolygon;
            Assert.NotSame(first, again);                               // two managed wrappers...
            Assert.True(s_compare.Equals(first, again));                // ...of one engine object
            Assert.False(s_compare.Equals(first, other.BoundingPolygon));
        }
    }
}
