// Stand-in for the phone's Java bridge (UnityEngine.AndroidJavaClass and AndroidJavaObject): there is
// no phone here, so each call is recorded and printed, and answers an object or text named after it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class AndroidJavaObject {
		public static List<string> calls = new List<string> ();
		internal string className;

		public AndroidJavaObject (string className, params object[] args) {
			this.className = className;
		}

		public T Call<T> (string methodName, params object[] args) {
			return Answer<T> (Record (methodName, args));
		}

		public void Call (string methodName, params object[] args) {
			Record (methodName, args);
		}

		public T GetStatic<T> (string fieldName) {
			return Answer<T> (className + "." + fieldName);
		}

		public T CallStatic<T> (string methodName, params object[] args) {
			return Answer<T> (Record (methodName, args));
		}

		string Record (string methodName, object[] args) {
			string call = className + "." + methodName + "(" + string.Join (", ", args.Select (a => a is AndroidJavaObject j ? j.className : "" + a)) + ")";
			calls.Add (call);
			Debug.Log ("[android] " + call);
			return call;
		}

		static T Answer<T> (string name) {
			return (T)(typeof (T) == typeof (string) ? (object)name : new AndroidJavaObject (name));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base (className) {
		}
	}
}
