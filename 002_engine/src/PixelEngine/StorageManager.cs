/*
 * Lets game code check, delete and open save files by name in the application's isolated storage.
 * The store is obtained once in the constructor and used by every later call. IsAvailable always
 * reports true, and IsResolved is false after Reset only until the next Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using System.IO.IsolatedStorage;
using System.IO;

namespace PixelEngine
{
    public class StorageManager
    {
        private bool isDisabled = false;

        private bool isResolved = true;
        public bool IsResolved
        {
            get
            {
                return isResolved;
            }
        }

        public bool IsAvailable
        {
            get
            {
                return true;
            }
        }

        private IsolatedStorageFile isolatedStorage;

        public StorageManager()
        {
            isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();
        }

        public bool FileExists(string filename)
        {
            return isolatedStorage.FileExists(filename);
        }

        public void DeleteFile(string filename)
        {
            isolatedStorage.DeleteFile(filename);
        }

        /// <summary>
        /// readOnly takes precedence over truncate. Opening read-only fails when the file does not
        /// exist, and Create empties an existing file. OpenOrCreate keeps the contents and starts
        /// at position 0, so writing fewer bytes than the file holds leaves the old tail in place.
        /// </summary>
        public Stream OpenSaveFile(string filename, bool readOnly, bool truncate)
        {
            if (readOnly)
            {
                return isolatedStorage.OpenFile(filename, FileMode.Open, FileAccess.Read);
            }

            if (truncate)
            {
                return isolatedStorage.OpenFile(filename, FileMode.Create);
            }

            return isolatedStorage.OpenFile(filename, FileMode.OpenOrCreate);
        }

        /// <summary>
        /// IsResolved stays false until the next Update call.
        /// </summary>
        public void Reset()
        {
            isResolved = false;
        }

        public void Update(float secondsElapsed)
        {
            if (isDisabled)
                return;

            // Isolated storage needs no device to be chosen: it is resolved again at once.
            isResolved = true;
        }
    }
}
