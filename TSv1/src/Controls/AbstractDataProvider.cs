/*
 * Keeps an append-only byte store that tells listeners what changed: subclasses supply reading,
 * length, appending and clearing, while the public AddBytes and Clear wrap those steps and raise
 * DataHasChanged with the affected start and count.
 */
namespace TSv1.Controls {
    public abstract class AbstractDataProvider {

        // https://de.wikipedia.org/wiki/Observer_(Entwurfsmuster)
        public delegate void DataHasChangedHandler(int position, int count);
        public virtual event DataHasChangedHandler DataHasChanged;

        public abstract byte ReadByte(int position);
        public abstract byte[] ReadBytes(int position, int count);

        public abstract int GetLength();

        protected abstract void AppendBytes(byte[] bytes);
        protected abstract void AppendBytes(byte[] bytes, int offset, int count);

        protected abstract void ClearBytes();

        public virtual void AddBytes(byte[] bytes) {
            // Length is read before appending, so the event reports the index of the first new
            // byte: 10 bytes plus 5 gives (10, 5). When empty it gives 0.
            int oldEndPosition = GetLength();
            AppendBytes(bytes);
            if (DataHasChanged != null)
                DataHasChanged(oldEndPosition, bytes.Length);
        }

        public virtual void AddBytes(byte[] bytes, int offset, int count) {
            int oldEndPosition = GetLength();
            // The event reports count, not bytes.Length, so adding offset 2, count 3 to a 10-byte
            // store raises (10, 3).
            AppendBytes(bytes, offset, count);
            if (DataHasChanged != null)
                DataHasChanged(oldEndPosition, count);
        }

        public virtual void Clear() {
            // The length is taken before ClearBytes, which would leave it at zero, so clearing 7
            // bytes raises (0, 7).
            int length = GetLength();
            ClearBytes();
            if (DataHasChanged != null)
                DataHasChanged(0, length);
        }
    }
}
