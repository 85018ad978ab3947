using System.Threading;

/// <summary>
/// Runs ThreadFunction on a background thread once Start is called.
/// </summary>
public class BaseThread
{
	private Thread mThread;

	public virtual void Start()
	{
		mThread = new Thread(Run);
		mThread.IsBackground = true;
		mThread.Start();
	}

	private void Run()
	{
		ThreadFunction();
		OnFinished();
	}

	protected virtual void ThreadFunction() { }

	protected virtual void OnFinished() { }
}
