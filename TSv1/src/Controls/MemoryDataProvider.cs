using System;
using System.Collections.Generic;

namespace TSv1.Controls {
    /// <summary>
    /// Holds the received bytes in memory for a DataViewer.
    /// </summary>
    public class MemoryDataProvider : AbstractDataProvider {

        private readonly List<byte> _bytes = new List<byte>();

        public override byte ReadByte(int position) {
            return _bytes[position];
        }

        /// <summary>
        /// What exists from position, up to count; null at or past the end, which ends
        /// DataViewer's drawing loops.
        /// </summary>
        public override byte[] ReadBytes(int position, int count) {
            if (position < 0 || position >= _bytes.Count)
                return null;
            return _bytes.GetRange(position, Math.Min(count, _bytes.Count - position)).ToArray();
        }

        public override int GetLength() {
            return _bytes.Count;
        }

        protected override void AppendBytes(byte[] bytes) {
            _bytes.AddRange(bytes);
        }

        protected override void AppendBytes(byte[] bytes, int offset, int count) {
            _bytes.AddRange(new ArraySegment<byte>(bytes, offset, count));
        }

        protected override void ClearBytes() {
            _bytes.Clear();
        }
    }
}
