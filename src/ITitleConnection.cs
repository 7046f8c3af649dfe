/*
 * A title connection stepped by FixedUpdate and Update, each of which returns an IWWWError.
 */
using WebAPI;

public interface ITitleConnection {
   IWWWError FixedUpdate();
   IWWWError Update();
   ISynchronizer Synchronizer();
   void Dispose();
}
