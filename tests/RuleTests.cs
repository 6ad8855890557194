/*
 * Tests the image-format rules without a form: the Standard map compressor with its decoder and
 * size measure, masked bit reads and writes, SquareData flood fill, the two GroundObjectSequence
 * index formats on a tiny built image, and UncontinuousArea's range list. Each test builds its own
 * bytes and needs no sample image.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace DQ4_MAP.Tests {
    public class RuleTests {
        [Fact]
        public void CompactAndByteCompactGiveTheSameStreamThatDecompressesAndMeasuresBack() {
            // Rows 0-9 are zero, rows 10-19 a repeating pattern and the rest random values under
            // 0x400, so the stream mixes runs with data that barely packs; the seed makes every
            // run the same.
            int w = 40, h = 30;
            Random random = new Random(3);
            SquareData square = new SquareData { Width = w, Height = h, changedata = new int[w, h] };
            List<byte> bytes = new List<byte>();
            for(int y = 0; y < h; y++)
                for(int x = 0; x < w; x++) {
                    int v = (y < 10) ? 0 : (y < 20) ? 0x100 + x % 7 : random.Next(0x400);
                    square.changedata[x, y] = v;
                    // The same cells as little-endian words feed byteCompact, which must give the
                    // stream Compact gives for the SquareData.
                    bytes.Add((byte)v);
                    bytes.Add((byte)(v >> 8));
                }
            List<byte> cpt = Standard.Compact(square);
            Assert.Equal(cpt, Standard.byteCompact(bytes, w, h));
            Assert.Equal(cpt.Count, square.cptlength);
            Assert.True(cpt.Count < bytes.Count);
            // The stream sits at offset 4 with spare bytes after it, so DeCompact and
            // CalculateCptSize must start at the given address and stop by themselves; w * h * 2 =
            // 2400 is the raw size handed to CalculateCptSize.
            byte[] rom = new byte[cpt.Count + 8];
            cpt.CopyTo(rom, 4);
            Assert.Equal(bytes, Standard.DeCompact(rom, 4, w, h));
            Assert.Equal(cpt.Count, Standard.CalculateCptSize(rom, 4, w * h * 2));
            // A SquareData with no cells compacts to null.
            Assert.Null(Standard.Compact(new SquareData()));
        }

        [Fact]
        public void BitSaveWritesOnlyTheMaskedBitsAndBitLoadReadsThemBack() {
            byte[] bytes = { 0xFF, 0xFF, 0xFF, 0xFF };
            // Mask 0x3FC0 covers bits 6-13 of the little-endian word at bytes 1-2: 0xFFFF with the
            // mask cleared is 0xC03F, and 0x12 << 6 = 0x480 makes it 0xC4BF, so byte 1 becomes
            // 0xBF and byte 2 0xC4.
            Standard.BitSave(0x12, bytes, 1, 0x3FC0);
            Assert.Equal(new byte[] { 0xFF, 0xBF, 0xC4, 0xFF }, bytes);
            Assert.Equal(0x12, Standard.BitLoad(bytes, 1, 0x3FC0));
            //a field past the end is cut short; a negative index reads 0 and writes nothing
            Standard.BitSave(0xABCDEF, bytes, 2, 0xFFFFFF);
            Standard.BitSave(0, bytes, -1, 0xFF);
            Assert.Equal(new byte[] { 0xFF, 0xBF, 0xEF, 0xCD }, bytes);
            Assert.Equal(0xCDEF, Standard.BitLoad(bytes, 2, 0xFFFFFF));
            Assert.Equal(0, Standard.BitLoad(bytes, -1, 0xFF));
        }

        [Fact]
        public void FillChipFillsTheConnectedCellsOfTheMatchedValueOnly() {
            // Cells are [x, y]: column 1 holds 5 in rows 0-1 and column 3 in every row, so the 0s
            // reachable from (0, 0) pass column 1 through row 2 but stop at column 3, and column 4
            // stays 0.
            int[,] map = new int[5, 3];
            for(int y = 0; y < 2; y++) map[1, y] = 5;
            for(int y = 0; y < 3; y++) map[3, y] = 5;
            SquareData square = new SquareData { Width = 5, Height = 3 };
            square.fillChip(map, 7, 0, 0xFFFF, 0, 0);
            Assert.Equal(new[,] { { 7, 7, 7 }, { 5, 5, 7 }, { 7, 7, 7 }, { 5, 5, 5 }, { 0, 0, 0 } }, map);
            Assert.True(square.GetChange());

            // With mask 1 only bit 0 is compared and written: 0x10 matches and becomes 0x11, 0x11
            // does not match and blocks the fill, so the last 0x10 is never reached.
            int[,] pass = { { 0x10 }, { 0x11 }, { 0x10 } };
            new SquareData { Width = 3, Height = 1 }.fillChip(pass, 1, 0, 1, 0, 0);
            Assert.Equal(new[,] { { 0x11 }, { 0x11 }, { 0x10 } }, pass);
            // Filling 1 where the masked bit is already 1 changes nothing, so GetChange stays
            // false.
            SquareData same = new SquareData { Width = 3, Height = 1 };
            same.fillChip(pass, 1, 1, 1, 0, 0);
            Assert.False(same.GetChange());
        }

        //Index at 0x20, records of two one-byte fields at 0x40; field 1 links to another record.
        static GroundObjectSequence Sequence(byte[] rom, byte[] index, byte[] records) {
            // Three-byte little-endian pointers to the index and the records are written at bytes
            // 0 and 4.
            Standard.BitSave(0xC00020, rom, 0, 0xFFFFFF);
            Standard.BitSave(0xC00040, rom, 4, 0xFFFFFF);
            index.CopyTo(rom, 0x20);
            records.CopyTo(rom, 0x40);
            return new GroundObjectSequence(new ParamSequence(true, rom, 2, 0, 4, 6, new[] { 0, 1 }, new[] { 255, 255 },
                                                              new[] { "A", "B" }, "T", "T"), -1, -1, -1, 1);
        }

        /// <summary>
        /// Start and count come back together so one assert checks both.
        /// </summary>
        static int[] Info(GroundObjectSequence seq, byte[] rom, int location) {
            int start = 0, num = 0;
            seq.GetFloorInfo(rom, location, ref start, ref num);
            return new[] { start, num };
        }

        /// <summary>
        /// The index gives counts 2, 0 and 1 for locations 0-2, and each start is the sum of the
        /// counts before it: 0, 2, 2.
        /// </summary>
        [Fact]
        public void Format1CountsRecordsPerLocationAndAddOrDeleteShiftsThem() {
            byte[] rom = new byte[0x60];
            GroundObjectSequence seq = Sequence(rom, new byte[] { 1, 2, 0, 1 }, new byte[] { 10, 0, 11, 0, 30, 2 });
            Assert.Equal(new[] { 0, 2 }, Info(seq, rom, 0));
            Assert.Equal(new[] { 2, 0 }, Info(seq, rom, 1));
            Assert.Equal(new[] { 2, 1 }, Info(seq, rom, 2));

            // Adding to location 1 inserts record 2 and shifts location 2's record to 3; its link,
            // which named record 2, is renumbered to 3.
            Assert.Equal(2, seq.AddRecordToFloor(rom, 1));
            Assert.Equal(new[] { 2, 1 }, Info(seq, rom, 1));
            Assert.Equal(new[] { 3, 1 }, Info(seq, rom, 2));
            Assert.Equal(new[] { 30, 3 }, seq.GetAllParam(rom, 3));

            // Deleting record 0 of location 0 moves later records down one and turns that link
            // back from 3 to 2.
            seq.DelRecordFromFloor(rom, 0, 0);
            Assert.Equal(new[] { 0, 1 }, Info(seq, rom, 0));
            Assert.Equal(new[] { 30, 2 }, seq.GetAllParam(rom, 2));
        }

        /// <summary>
        /// A location missing from the list reads start -1 and count 0; location 0 ends at 2 and
        /// location 2 at 3, so their records are 0-1 and 2.
        /// </summary>
        [Fact]
        public void Format2ListsLocationsWithTheirEndAndAddOrDeleteRenumbersTheEnds() {
            byte[] rom = new byte[0x60];
            byte[] index = { 2, 0xFE, 0xFF, 0, 0, 0, 0, 2, 0, 2, 0, 3, 0, 0xFF, 0xFF };
            GroundObjectSequence seq = Sequence(rom, index, new byte[] { 10, 0, 11, 0, 30, 0 });
            Assert.Equal(new[] { 0, 2 }, Info(seq, rom, 0));
            Assert.Equal(new[] { -1, 0 }, Info(seq, rom, 1));
            Assert.Equal(new[] { 2, 1 }, Info(seq, rom, 2));

            // Location 1 gets a new entry whose record, 3, follows all others; adding to location
            // 0 then inserts record 2, pushing location 2's record to 3 and location 1's to 4.
            Assert.Equal(3, seq.AddRecordToFloor(rom, 1));
            Assert.Equal(new[] { 3, 1 }, Info(seq, rom, 1));
            Assert.Equal(2, seq.AddRecordToFloor(rom, 0));
            Assert.Equal(new[] { 0, 3 }, Info(seq, rom, 0));
            Assert.Equal(new[] { 3, 1 }, Info(seq, rom, 2));
            Assert.Equal(30, seq.GetParam(rom, 3, 0));

            // Removing record 3, the only one of location 2, leaves it empty at 3 and lowers
            // location 1's end so its record is 3 again.
            seq.DelRecordFromFloor(rom, 2, 3);
            Assert.Equal(new[] { 3, 0 }, Info(seq, rom, 2));
            Assert.Equal(new[] { 3, 1 }, Info(seq, rom, 1));
        }

        [Fact]
        public void UncontinuousAreaKeepsRangesSortedAndMergesThoseThatTouchOrOverlap() {
            // With both flags set, ranges stay sorted by start and join when they touch: 0x20 + 4
            // extends 0x10-0x20 to 0x10-0x24, while 0x5C + 2 ends at 0x5E and stays apart from
            // 0x60.
            UncontinuousArea area = new UncontinuousArea(true, true);
            area.Add(0x30, 0x10);
            area.Add(0x10, 0x10);
            area.Add(0x20, 0x4);
            area.Add(0x60, 8);
            area.Add(0x5C, 2);
            Assert.Equal(4, area.Count);
            Assert.Equal(new[] { 0x10, 0x14, 0x30, 0x10, 0x5C, 2, 0x60, 8 },
                         new[] { area.Start(0), area.Length(0), area.Start(1), area.Length(1), area.Start(2), area.Length(2), area.Start(3), area.Length(3) });
            // 0x22-0x32 overlaps both 0x10-0x24 and 0x30-0x40, merging the three into one range at
            // 0x10 of length 0x30.
            area.Add(0x22, 0x10);
            Assert.Equal(3, area.Count);
            Assert.Equal(new[] { 0x10, 0x30 }, new[] { area.Start(0), area.Length(0) });

            // The default constructor neither sorts nor merges here: 0 + 8 touches 8 yet stays a
            // second range, and the range added first is still first.
            UncontinuousArea plain = new UncontinuousArea();
            plain.Add(8, 4);
            plain.Add(0, 8);
            Assert.Equal(new[] { 2, 8 }, new[] { plain.Count, plain.Start(0) });
        }
    }
}
