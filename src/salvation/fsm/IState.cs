namespace com.selredor.salvation.fsm
{
	/// <summary>
	/// 状态接口
	/// </summary>
	public interface IState
	{
		/// <summary>
		/// 进入状态
		/// </summary>
		void Enter();

		/// <summary>
		/// 执行状态
		/// </summary>
		void Excute();

		/// <summary>
		/// 退出状态
		/// </summary>
		void Exit();
	}
}
