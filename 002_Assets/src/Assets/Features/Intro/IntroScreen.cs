using UnityEngine;
using Boo.Lang;
using System;

[Serializable]
public class IntroScreen : MonoBehaviour
{
	public Texture2D firstImage;

	public Texture2D secondImage;

	/// <summary>
	/// Sized for exactly two images; both slots are filled in Start.
	/// </summary>
	private Texture2D[] textures = new Texture2D[2];
	
	/// <summary>
	/// Starts at -1 so the first startNextFrame shows index 0. Stepping past the last index
	/// finishes the intro.
	/// </summary>
	private int currenttexure = -1;
	
	//simple state for each one texture. See description IntroPartState enum.
	//Простое состояние для каждой текстуры. См. описание IntroPartState enum.
	private IntroPartState curentState = IntroPartState.IntroPartState_None;
	
	//current texture color.
	//текущий цвет текстуры.
	private Color currentColor = Color.black;
	
	//start color for Lirp method
	//начвльный цвет для метода Lirp
	private Color startColor = Color.white;

	//final color for Lirp method
	//конечный цвет для метода Lirp
	private Color finishColor = Color.black;
	
	//duration of animation
	//призодительность анимации
	private float duration = 5;
	
	//timer for Lirp
	//переменная для таймера
	private float time;

	//simple timer
	//Простой таймер
	private float timer;

	//время исчезовения картинки на экран в секундах
	[SerializeField]
	private float fadeInDuration;	
	
	//время исчезовения картинки с экрана в секундах
	[SerializeField]
	private float fadeOutDuration = 1.5f;
	
	//время видимости картинки в секундах
	[SerializeField]
	private float aliveDuration = 3f;
	
	//время пока экран не заполнен черным между фразами.
	//the time for which the screen is not filled with black between phrases
	[SerializeField]
	private float pauseDuration = 0.25f;

	//валидация для OnGUI
	private bool needShow;
	
	private bool skeeped;
	
	/**
	 * \~english
	 * initialization.
	 * \~russian
	 * иницаилизация. 
	 */
	public void Start () 
	{
		//загрузка всех предметов в магазине для дальнейшего фильтра по общему списку предметов
		ShopManager.sharedInstance.loadItems();
 
		//стартовый цвет прозрачный
		//transparent start color
		finishColor.a = 0;
		
		//первая текстура будет первый лого "Мобильная игра"
		//First texture will be "Mobile Game"
		textures [0] = firstImage;
		textures [1] = secondImage;

		startNextFrame ();
	}
	
	/**
	 * \~english
	 * GUI drawer.
	 * \~russian
	 * отрисовщик для GUI. 
	 */
	public void OnGUI ()
	{	
	}

	/**
	 * \~english
	 * Update method for animation
	 * \~russian
	 * Update метод для анимации.
	 */
	public void Update () 
	{
		// Time spent in each state is measured on real time, which Time.timeScale does not affect.
		// Each state entry restarts timer.
		float currentTime = Time.realtimeSinceStartup - timer;
		switch (curentState)
		{
			//Исчезновение новой картинки на экране до полной видимости
			//Image`s fade in
			case IntroPartState.IntroPartState_FadeIn:
				fadeInValue();
				if(currentTime >= fadeInDuration)
					fadeInFinished();
				break;
			//картинка полностью видима
			//keep image alive
			case IntroPartState.IntroPartState_Alive:
				if(skeeped)
					startNextFrame();
				else
				{
					if(currentTime >= aliveDuration)
						aliveFinished();
				}
				break;
			//превращение в темноту
			//to turn into darkness
			case IntroPartState.IntroPartState_FadeOut:
				fadeOutValue();
				if(currentTime >= fadeOutDuration)
					fadeOutFinished();
				break;
			//пауза, т.е идет переходь к новой картинке
			//pause, ie the transition is to a new picture
			case IntroPartState.IntroPartState_Pause:
				if(currentTime >= pauseDuration)
					pauseFinished();
				break;
		}
	}
	
	//Переход к следующей картинке
	//Transition to the next picture
	/**
	 * \~english
	 * Transition to the next picture
	 * \~russian
	 * Переход к следующей картинке 
	 */
	public bool startNextFrame()
	{
		currenttexure ++;
		if(currenttexure >= textures.Length)
		{
			finishIntro();
			return false;
		}
		// Every image after the first fades in over 0.5 s; the serialized value applies only to
		// the first image and is overwritten here. With a fadeInDuration of 0, the first image
		// leaves FadeIn on its first Update.
		if(currenttexure > 0)
			fadeInDuration = 0.5f;
		fadeIn ();
		return true;
	}
	
	/**
	 * \~english
	 * Update method for fade in animation.
	 * \~russian
	 * Update метод для анимации исчезновения. 
	 */
	public void fadeInValue()
	{
		currentColor = Color.Lerp (finishColor, startColor, time);
		// The color advances by scaled deltaTime, while Update switches state on real time. Lerp
		// clamps time, so a step past 1 gives the end color.
		if(time < 1f)
			time += Time.deltaTime / fadeInDuration;
	}
	
	/**
	 * \~english
	 * Update method for fade out animation.
	 * \~russian
	 * Update метод для анимации затухания. 
	 */
	public void fadeOutValue()
	{		
		currentColor = Color.Lerp (startColor, finishColor, time);
		if(time < 1)
			time += Time.deltaTime / fadeOutDuration;
	}
	
	//Первоначалный старт картинки на экран
	//Initial image start to screen
	/**
	 * \~english
	 * Initial image start to screen
	 * \~russian
	 * Первоначалный старт картинки на экран
	 */
	public void fadeIn()
	{
		currentColor.a = 0;
		needShow = true;
		curentState = IntroPartState.IntroPartState_FadeIn;
		timer = Time.realtimeSinceStartup;
		time = 0;
	}
	
	//Переход к видимости картинки
	//Transition to visible.
	/**
	 * \~english
	 * Transition to visible.
	 * \~russian
	 * Переход к видимости картинки 
	 */
	public void alive()
	{
		currentColor.a = 1;
		timer = Time.realtimeSinceStartup;
		curentState = IntroPartState.IntroPartState_Alive;
	}
	
	//Переход от видимости картинки
	//Transition to invisible.
	/**
	 * \~english
	 *  Transition to invisible.
	 * \~russian
	 * Переход от видимости картинки 
	 */
	public void fadeOut()
	{
		currentColor.a = 1;
		curentState = IntroPartState.IntroPartState_FadeOut;
		timer = Time.realtimeSinceStartup;
		time = 0;
	}
	
	//Переход к последующей картинки
	//Transition to new image
	/**
	 * \~english
	 * Transition to new image
	 * \~russian
	 * Переход к последующей картинки 
	 */
	public void pause()
	{
		needShow = false;
		if(currenttexure < textures.Length)
		{
			curentState = IntroPartState.IntroPartState_Pause;
			timer = Time.realtimeSinceStartup;
		}else
			pauseFinished();
	}
	
	//•••••••••Методы Callback`и для показа/кикселизации картинки, Показа/окончания видимости картинки, исчезновения/усиления картинки
	//••••••••• Callback`s methods for showing / kiksel of the image, Display / End of the image, the disappearance / increase the image
	/**
	 * \~english
	 * Callback`s methods for showing / kiksel of the image, Display / End of the image, the disappearance / increase the image
	 * \~russian
	 * ••• Callback`s methods for showing / kiksel of the image, Display / End of the image, the disappearance / increase the image
	 */
	public void fadeInFinished()
	{
		alive ();
	}
	
	/**
	 * \~english
	 * Callback`s methods for showing / kiksel of the image, Display / End of the image, the disappearance / increase the image
	 * \~russian
	 * ••• Callback`s methods for showing / kiksel of the image, Display / End of the image, the disappearance / increase the image
	 */
	public void aliveFinished()
	{
		fadeOut ();
	}
	
	/**
	 * \~english
	 * Callback`s methods for showing / kiksel of the image, Display / End of the image, the disappearance / increase the image
	 * \~russian
	 * ••• Callback`s methods for showing / kiksel of the image, Display / End of the image, the disappearance / increase the image
	 */
	public void fadeOutFinished()
	{
		pause ();
	}
	
	/**
	 * \~english
	 * Callback`s methods for showing / kiksel of the image, Display / End of the image, the disappearance / increase the image
	 * \~russian
	 * ••• Callback`s methods for showing / kiksel of the image, Display / End of the image, the disappearance / increase the image
	 */
	public void pauseFinished()
	{
		startNextFrame ();
	}
	
	//Окончание интроры, запуск игры
	//End introry, run the game
	/**
	 * \~english
	 * End introry, run the game
	 * \~russian
	 * Окончание интроры, запуск игры
	 */
	public void finishIntro()
	{
		curentState = IntroPartState.IntroPartState_None;
		needShow = false;
		
		/** Проверяем, был ли до этого вход через Facebook.
			Восстанавливаем вход, если был. */
		if (PlayerPrefs.GetInt("UserLogged", 0) == 1) {
			FacebookManager.sharedInstance.fbIsInit = true;
			FacebookManager.sharedInstance.fbIsLogged = true;
			SharedPreferences.setProperty("AutoLoginFacebook","true");
		}

		//загрузка сцены главного меню
		//load of new scene
		LoaderUtil.loadScene ("MainMenu");
		// Disabling the component stops further Update calls once the scene load has been
		// requested.
		this.enabled = false;
	}
	
}
