/// <summary>
/// Members take implicit values from 0 in declaration order, so TextureCallback_Server is 0, and
/// inserting or reordering shifts every later value; append new members at the end if any value is
/// stored or exchanged as an integer.
/// </summary>
public enum NotificationType
{
    //-----------------------------服务器通知-----------------------------
    TextureCallback_Server,
    LoginCallback_Server,
    //数据库
    FindAllDataCallback_Server,	//由服务器发起的查找模型数据库通知
    DeleteDataCallback_Server,
    //演练
    FindDrill_Server,
    CreatRoomCallback_Server,
    JoinRoomCallback_Server,
    ExitRoomCallback_Server,
    DISSOLVE_BRO_Server,
    ExitRoomBro_Server,
    SelectRoleCallback_Server,
    SelectRoleBro_Server,
    StartDrillCallback_Server,
    StartDrillBro_Server,
    AddDataCallback_Server,
    UpdateDataCallback_Server,
    FindDataCallback_Server,

    //-----------------------------自动以消息---------------------------- 	
    DeleteDataCallback,
    OpenChoiceView,
    TextVoiceStart,
    TextVoiceEnd,
    StartDispatchOfficePhoneStep, //正在派警
    StartWatingOfficeLookStep,  // 观察服务器状态
    LoadScene, //场景加载
    StepSync, //运营状态同步 服务器主动发来消息
    InfoBro,  //发起运营状态同步请求 客户端发出
    StepChange,   //客户端步骤切换信号发出
    StepTimeOut,
    DrillComplete, 	//运营完成
    WatchEnter_Server,		//进入观摩页面
    ShowPersonInfo, //打开PersonInfo页面
    ShowStepText,  //更改下述步骤
    StartCountdown, //演习倒计时开始
    SetTool, //界面切换至工具选择
    ShowTaskText,   //打开任务提示栏
    ShowAccidentDescrible, //案例讲解页
    ShowTeammate,  //队友设置
    UpdateLoadingSchedule,  //加载页进度条
    GenrateDrillView,  //生成演习渠
    SaveDataSucc,    //保存成功
    WatchDrill,   //观摩
    SyncPosition_Server,//同步位置
    SyncAni_Server,//同步动画
}
