using UnityEngine;
using Xunit;

namespace MyDrama
{
    /// <summary>
    /// Every test that goes through the stand-ins' static state stays in this one collection.
    /// </summary>
    [Collection("Engine")]
    public class FirebaseManagerTests
    {
        #region Tests

        [Fact]
        public void StartJoinsTheManagers()
        {
            var managers = new GameObject("Managers");
            var fileIO = managers.AddComponent<FileIOManager>();
            var firebase = managers.AddComponent<FirebaseManager>();

            Assert.Same(fileIO, FileIOManagerBase.Instance);
            Assert.True(firebase.IsReady);
        }

        #endregion
    }
}
