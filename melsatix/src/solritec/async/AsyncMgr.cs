using System;
using System.Collections;

namespace solritec.async {
	// BaseAsynOp
	//
	public class BaseAsynOp {
		//calling process tool
		public void call(object [] funcArgs, object [] finArgs) {
			AsyncManager.asynCall(new AsynExDel(this.func),  funcArgs, new AsynExDel(this.finished), finArgs);
		}

		public virtual void func(object[] args) {
		}
		public virtual void finished(object []args) {
		}
	}

	// Async
	//
	class AsyncOperation {
		// 'Result' is returned by the 
		// BeginInvoke method.
		public IAsyncResult Result;
  
		// method to be called when the async
		// operation is finished
		public AsynExDel OnReady;

		public AsynExDel Call;

		public object []finArgs;
	}

	//
	// AsyncManager
	//
	public class AsyncManager {
		static AsyncManager theManager;

		private AsyncManager() {}
		ArrayList operations = new ArrayList();
		private void _asynCall(AsynExDel del, object []delArgs, AsynExDel finishFunc, object [] finArgs) {
			AsyncOperation op = new AsyncOperation();
			op.OnReady  = finishFunc;
			op.Call	    = del;
			op.finArgs  = finArgs;
			operations.Add(op);
			// BeginInvoke runs the work on a thread-pool thread; the finish callback runs later
			// from checkOperations, on whichever thread calls it.
			op.Result = del.BeginInvoke(delArgs , null, null);
		}

		public static void asynCall(AsynExDel del, object []delArgs, AsynExDel finishFunc, object [] finArgs) {
			if ( theManager == null ) {
				theManager = new AsyncManager();
			}
			theManager._asynCall(del, delArgs, finishFunc, finArgs);
		}

		bool fInCheck;
		public static void checkOperations() {
			if ( theManager == null ) return;
			theManager._checkOperations();
		}

		private void _checkOperations() {
			// Guards against reentry if a finish callback calls checkOperations again.
			if ( fInCheck ) return;
			fInCheck = true;
			try {
				int n =-1;
				AsyncOperation op = null;
				// At most one completed operation is finished per call, so the caller must keep
				// polling to drain the list.
				for (int k = 0; k < operations.Count; k++) {
					op = (operations[k] as AsyncOperation);
					if ( op.Result.IsCompleted) {
						n = k;
						break;
					}
				}

				if ( n < 0 ) {
					return;
				}

				operations.RemoveAt(n);
				// since this delegate is invoked asynchronously, 
				// calling EndInvoke is necessary to 
				// retrieve the results returned, as well as
				// close the WaitHandle in the AsyncResult object
				op.Call.EndInvoke(op.Result);
			  
				// do whatever you want when the asynchronous operation is finished
				// this part of code is executed on the main thread
				// so it can safely interact with the GUI
				if ( op.OnReady != null) {
					op.OnReady(op.finArgs);
				}
			}
			finally {
				fInCheck = false;
			}
		}
	}
}
