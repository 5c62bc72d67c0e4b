using UnityEngine;

public class InputManager : SingletonMonoBehaviour<InputManager> {

    //----------------------------------------------

    // スワイプ認識時間
    private const float SwipeRecognizeTime = 0.01f;
    private const float LenSwipeRecognizeTime = 0.01f;
    private const float LenSwipeMagnitude = 10f;


    // ピンチ認識時間
    private const float PinchRecognizeTime = 0.1f;

    // 長押し認識時間
    private const float LongTapRecognizeTime = 0.7f;

    private Vector2 OldTouch0;
    private Vector2 OldTouch1;
    private Vector2 OldTouch0LenSwipe;

    //ピンチの判定
    public bool PinchFlag;
    public float PinchTime;

    //スワイプの判定
    public bool SwipeFlag;
    public float SwipeTime;

    public bool LenSwipeFlag;
    public float LenSwipeTime;


    public bool LongTapFlag;
    public float LongTapTime;


    private Vector3 AddPosition;
    private Vector2 AddPositionLenSwipe;
    private float AddScale;
    private int OldTouchCount;

    private float HeightRate;

    // Use this for initialization
    void Start () {

        PinchTime = 0;
        PinchFlag = false;

        SwipeTime = 0;
        SwipeFlag = false;

        LenSwipeTime = 0;
        LenSwipeFlag = false;

        LongTapTime = 0;
        LongTapFlag = false;

        HeightRate = 640.0f / Screen.height;

    }
	
	// Update is called once per frame
	void Update () {

        LongTapControl();
        SwipeControl();
        LenSwipeControl();
        PinchControl();

        OldTouchCount = Input.touchCount;

    }


    public bool IsPinchFlag() {
        return PinchFlag;
    }

    public bool IsSwipeFlag() {
        return SwipeFlag;
    }

    public bool IsLenSwipeFlag() {
        return LenSwipeFlag;
    }

    public bool IsLongTapFlag() {
        return LongTapFlag;
    }

    public Vector3 GetAddPosition() {
        return AddPosition;
    }

    public Vector2 GetAddPositionLenSwipe() {
        return AddPositionLenSwipe;
    }

    public float GetAddScale() {
        return AddScale;
    }
	
	public int GetToutchCount(){
		return Input.touchCount;
	}

    public bool IsBackButton() {

        bool rtv = false;

#if UNITY_ANDROID
        if(Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape)) {
            rtv = true;
        }
#endif
        return rtv;
    }


    // 長押し認識処理
    private void LongTapControl() {

        LongTapFlag = false;

        //タッチ数が1だったら（以下大きい数を指定していない時）
        if (Input.touchCount == 1) {

            if (LongTapTime >= LongTapRecognizeTime) {
                LongTapFlag = true;
            } else {
                LongTapTime += Time.deltaTime;
            }
        } else {
            LongTapTime = 0;
        }
        
    }






    // スワイプ認識処理
    private void SwipeControl() {

        SwipeFlag = false;

        //タッチ数が1だったら（以下大きい数を指定していない時）
        if (Input.touchCount == 1)
        {
            //Touch変数にタッチ情報を代入
            Vector2 Touch0;
            Touch0 = Input.GetTouch(0).position;

            if (SwipeTime >= SwipeRecognizeTime) {
                AddPosition = (Touch0 - OldTouch0) * HeightRate;

                SwipeFlag = true;
            }else{
                SwipeTime += Time.deltaTime;
            }

            //Touch0変数に移動後の位置情報を引き渡し
            OldTouch0 = Touch0;
        }else{
            SwipeTime = 0;
        }

    }

    // 2点間スワイプ認識処理
    private void LenSwipeControl() {

        int touchCount = Input.touchCount;

        //タッチ数が1だったら（以下大きい数を指定していない時）
        if (touchCount == 1) {

            //Touch変数にタッチ情報を代入
            Vector2 Touch0;
            Touch0 = Input.GetTouch(0).position;

            if(touchCount!=OldTouchCount) {
                OldTouch0LenSwipe = Touch0;
            }
            
            AddPositionLenSwipe = (Touch0 - OldTouch0LenSwipe) * HeightRate;

            if(AddPositionLenSwipe.magnitude>LenSwipeMagnitude) {
                LenSwipeFlag = true;
            }

            //Touch0変数に移動後の位置情報を引き渡し
            OldTouch0LenSwipe = Touch0;

        }else{
            LenSwipeFlag = false;
        }

    }




    // ピンチ認識処理
    private void PinchControl()
    {

        PinchFlag = false;

        if (Input.touchCount == 2)
        {

            Vector2 Touch0;
            Touch0 = Input.GetTouch(0).position;

            Vector2 Touch1;
            Touch1 = Input.GetTouch(1).position;


            Vector2 ScreenCenter = new Vector2(Screen.width / 2, Screen.height / 2);
            Vector2 TochCenter = new Vector2((Touch0.x + Touch1.x) / 2, (Touch0.y + Touch1.y) / 2);

            if (PinchTime >= PinchRecognizeTime)
            {
                float len = Vector2.Distance(Touch0, Touch1) - Vector2.Distance(OldTouch0, OldTouch1);

                AddScale = len * 0.01f;

                Vector2 CenterDuff = (ScreenCenter - TochCenter) * 0.0001f * len;

                AddPosition = new Vector3(CenterDuff.x, CenterDuff.y);

                PinchFlag = true;
            }else{
                PinchTime += Time.deltaTime;
            }

            OldTouch0 = Touch0;
            OldTouch1 = Touch1;

        }else{
            PinchTime = 0;
        }



    }
    
}
