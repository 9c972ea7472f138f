/*
 * Fetches game-state values from the server in batches and hands them to typed holders. Each
 * GameStateParam enters a shared static execute list through GetServer. Only the first holder of a
 * given message type sends a request; later holders with that type wait in the list. A successful
 * response fills every listed holder of its type through SetupDataAll, and FinishExecute clears
 * the running flag. When no holder is still running, both static lists are emptied and each
 * registered finish callback is called with whether the batch had no failure.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class GameStateParamManager
{
    public delegate void CallbackFinish( bool isSuccessAll );

    /// <summary>
    /// Finish callbacks shared by the whole batch; AddFinish refuses null and duplicates.
    /// </summary>
    private static List<CallbackFinish>    callbackList = new List<CallbackFinish>();
    /// <summary>
    /// Set by any failed response and reset in FinishExecute, so one failure makes every callback
    /// of that batch receive false.
    /// </summary>
    protected static bool                  isFail       = false;

    private static List<IGameStateParam>    executeList = new List<IGameStateParam>();

    public static void AddFinish( CallbackFinish callback )
    {
        if ( callback == null )
        {
            return;
        }

        if ( 0 <= callbackList.IndexOf( callback ) )
        {
            return;
        }

        callbackList.Add( callback );
    }

    public static void RemoveFinish( CallbackFinish callback )
    {
        callbackList.Remove( callback );
    }

    public static void ClearFinish()
    {
        callbackList.Clear();
    }

    /// <summary>
    /// Returns true only when the caller should send its own request. A holder already in the list
    /// is not added again. A holder whose message type is already listed is added with IsExecute
    /// false, so it waits for the other holder's response to fill it.
    /// </summary>
    protected static bool AddExecute( IGameStateParam item )
    {
        if ( 0 <= executeList.IndexOf( item ) )
        {
            return false;
        }

        bool isDouble = false;
        {
            System.Type type = item.TypeGetMessage;
            foreach ( IGameStateParam findItem in executeList )
            {
                if ( findItem.TypeGetMessage == type )
                {
                    isDouble = true;
                    break;
                }
            }
        }

        item.IsExecute = isDouble == false;

        executeList.Add( item );

        return item.IsExecute;
    }

    protected static void RemoveExecute( IGameStateParam item )
    {
        executeList.Remove( item );
    }

    protected static void ClearExecute()
    {
        executeList.Clear();
    }

    public static bool IsExecuteAll() 
    {
        foreach ( IGameStateParam item in executeList )
        {
            if ( item.IsExecute == true )
            {
                return true;
            }
        }

        return false;
    }

    protected static void FinishExecute( IGameStateParam item )
    {
        item.IsExecute = false;

        if ( IsExecuteAll() == true )
        {
            return;
        }

        // Callbacks are copied and both lists cleared before any is called, so a callback that
        // starts a new GetServer opens a fresh batch and cannot change the list being iterated.
        List<CallbackFinish> list = new List<CallbackFinish>();
        list.AddRange( callbackList );
        
        ClearFinish();
        ClearExecute();

        bool isSuccess = isFail == false;
        isFail = false;

        foreach ( CallbackFinish callback in list )
        {
            callback( isSuccess );
        }
    }

    protected static void SetupDataAll( Network.Message message )
    {
        System.Type type = message.GetType();
        foreach ( IGameStateParam item in executeList )
        {
            if ( type == item.TypeGetMessage )
            {
                item.SetupData( message );
            }
        }
    }
}

public class GameStateParam<TData> : GameStateParamManager, IGameStateParam where TData : class
{
    public delegate void CallbackSetup( TData  value );

    public event CallbackSetup  OnSetup;

    public System.Type          TypeGetMessage{ get; private set; }
    private string              NameGetProperty{ get; set; }
    public bool                 IsExecute{ get; set; }
    public bool                 IsUpdate{ get; set; }

	/// <summary>
	/// Setting Value moves the old value into PrevValue, clears the stale mark IsUpdate and passes
	/// the new value to OnSetup subscribers.
	/// </summary>
	public TData            Value
	{
		get
		{
			return value;
		}

		private set
		{
			PrevValue = this.value;
			this.value = value;
            IsUpdate   = false;

			if ( OnSetup != null )
			{
				OnSetup( Value );
			}
		}
	}
	private TData           value;
	public TData            PrevValue { get; private set; }

    public GameStateParam( System.Type typeGetMessage, string nameGetProperty )
	{
        TypeGetMessage      = typeGetMessage;
        NameGetProperty     = nameGetProperty;
        
        ClearData();
	}

    public void ResetOnSetup()
    {
        OnSetup = null;
    }

	public void ClearData()
	{
		InitialData( null );
	}

    /// <summary>
    /// The field is assigned before the property, so the setter copies the new value into PrevValue
    /// as well and the holder starts with no visible change; ClearData does this with null.
    /// </summary>
    public void InitialData( TData value )
    {
        this.value = value;
        Value      = value;
    }

	public void UpdateData( TData value )
	{
		Value = value;
	}

	/// <summary>
	/// Reads the property named at construction from the message by reflection and stores it
	/// through Value; its value must be castable to TData or the cast throws.
	/// </summary>
	public void SetupData( Network.Message message )
	{
		object value = TypeGetMessage.InvokeMember(
			NameGetProperty,
			BindingFlags.GetProperty,
			null,
			message,
			null );

		Value = (TData)value;
	}

	public void GetServer( CallbackFinish callback = null, bool force = false )
	{
		GetServer( null, callback, force );
	}

	public void GetServer( Network.Message.CallbackErrorDialog callbackErrorDialog, CallbackFinish callback = null, bool force = false )
	{
        // The callback is registered even when no request follows, so a caller joining a running
        // fetch is still told when the batch ends.
        AddFinish( callback );

		if ( AddExecute( this ) == false )
		{
			// 既に実行中
			return;
		}

		// For a class TData the default is null, so cached data is reused unless force is set,
		// nothing is cached, or IsUpdate marks it stale; FinishExecute may then call the callbacks
		// at once if nothing else is running.
		if ( force == false && value != default( TData ) && IsUpdate == false )
		{
			// 取得済みのデータを返す
			FinishExecute( this );
			return;
		}

		// On failure only the batch flag is set, and waiting holders keep their old values.
		Network.Message.Callback callbackMessage = delegate( Network.Message getMessage )
		{
            // 画面遷移時のコールバックで戻ってくる可能性があるのでisFailの結果だけSendBack
            bool isSendBack = false;

			if ( getMessage.IsSuccess == true )
			{
				SetupDataAll( getMessage );
                isSendBack = true;
			}
            else
            {
                isFail = true;
            }

            FinishExecute( this );

            return isSendBack;
		};

		// The two-argument constructor is used whenever it exists, even with a null dialog
		// callback; the one-argument constructor is tried only when no dialog callback was given,
		// and a missing suitable constructor throws.
		ConstructorInfo info = TypeGetMessage.GetConstructor( new System.Type[] { typeof( Network.Message.Callback ), typeof( Network.Message.CallbackErrorDialog ) } );

		Network.Message message = null;
		if ( info == null && callbackErrorDialog == null )
		{
			info = TypeGetMessage.GetConstructor( new System.Type[] { typeof( Network.Message.Callback ) } );
			if ( info == null )
			{
				throw new System.Exception( "not found ctor( Message.Callback ) type=" + TypeGetMessage.Name );
			}

			message = (Network.Message)info.Invoke( new object[] { callbackMessage } );
		}
		else
		{
			if ( info == null )
			{
				throw new System.Exception( "not found ctor( Message.Callback, Message.CallbackErrorDialog ) type=" + TypeGetMessage.Name );
			}

			message = (Network.Message)info.Invoke( new object[] { callbackMessage, callbackErrorDialog } );
		}

		message.Send();
	}
}
