/*
 * Puts a Russian or English caption into the UI Text on the same GameObject, picked by the Word
 * chosen on the component. Awake caches the Text and writes the caption once, and Update writes it
 * again every frame. Because of that, changes to the shared ManagerSettings.language or
 * ManagerSettings.isShakingEnabled appear on the next frame without any event or call from the
 * settings code. Translate holds every string inline in one switch on word. There is no table,
 * file or fallback beyond the English branch of each case.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localization : MonoBehaviour
{
	/// <summary>
	/// Each value selects exactly one case in Translate, and every value currently has one. Unity
	/// stores an enum field such as word as its integer, so inserting or reordering entries shifts
	/// what components already placed in scenes show. Add new entries at the end and give each one
	/// a case, because a value with no case leaves the text as it was.
	/// </summary>
	public enum Word
	{
		Credits,
		Change_language,
		Turn_on_off_shaking,
		Show_tutorial,
		Edit_character,
		Continue,
		Ads_slider,
		Support,
		Quit,
		Back_arm,
		Front_arm,
		Pose,
		Hair,
		Torso,
		Hands,
		Legs,
		Feet,
		Apply,
		Tutorial_greeting,
		Tutorial_greeting_accept,
		Tutorial_greeting_decline,
		Tutorial_shooting,
		Tutorial_shooting_accept,
		Tutorial_jumping,
		Tutorial_jumping_accept,
		Tutorial_slowmotion,
		Tutorial_slowmotion_accept,
		Tutorial_goal,
		Tutorial_goal_accept,
		Tutorial_souls_collection,
		Tutorial_souls_collection_accept,
		Tutorial_first_soul,
		Tutorial_first_soul_accept,
		Tutorial_flying,
		Tutorial_flying_accept,
		Tutorial_losing,
		Tutorial_losing_accept,
		Tutorial_unlocks,
		Tutorial_unlocks_accept,
		Tutorial_unlocked_everything,
		Tutorial_unlocked_everything_accept,
		Tutorial_unlocked_bugs,
		Tutorial_unlocked_bugs_accept,
		Credits_text,
		Credits_close,
		Face,
		Watch_video_ad,
		Slider_bounce,
		Slider_health,
		Use_joystick,
		Sounds_option,
		Music_option,
		Name_label,
		Difficulty
	}

	/// <summary>
	/// Chosen in the Inspector for each label. Translate reads it on every call, so changing it at
	/// runtime switches the caption on the next frame.
	/// </summary>
	public Word word;

	/// <summary>
	/// Cached once in Awake. The component needs a Text on the same GameObject; otherwise this
	/// stays null and the first Translate call throws a NullReferenceException.
	/// </summary>
	private Text text;

	private void Awake()
	{
		// Must run before Translate, which writes through this reference without a null check.
		text = GetComponent<Text>();
		// Awake runs even when this component is disabled, as long as its GameObject is active, so
		// the caption is set once even if Update never runs.
		Translate();
	}

	private void Update()
	{
		// Polling every frame is what keeps labels in sync, since nothing notifies this component
		// when the language or the shaking flag changes. The cost is one switch, one string
		// comparison and one text assignment per label per frame.
		Translate();
	}

	/// <summary>
	/// Public so other code can refresh a label at once rather than wait a frame. For the selected
	/// word it assigns one string and returns. A word with no case falls through the switch and
	/// leaves text unchanged.
	/// </summary>
	public void Translate()
	{
		// Each case follows the same pattern: Russian when the language is exactly "Russian",
		// English otherwise.
		switch (word)
		{
		// Case order here doesn't follow the enum: Credits_text and Credits_close sit right after
		// Credits although they are declared much later. A switch on an enum doesn't depend on
		// case order.
		case Word.Credits:
			// The == on strings is an ordinal, case-sensitive comparison, so "russian", "RU" or a
			// null language all get English.
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Авторы";
			}
			else
			{
				text.text = "Credits";
			}
			break;
		// These strings use rich text tags such as <size=35>, which only take effect when the Text
		// has Rich Text turned on; otherwise the tags are printed literally. \n starts a new line,
		// and \n\n leaves a blank line between sections.
		case Word.Credits_text:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "<size=80>АВТОРЫ</size>\n\n<size=35>Создал независимый разработчик</size>\nПавел Соколов\n\n<size=35>Тестировщики</size>\nОльга Соколова <size=30>/ люблю тебя, мам</size>\nМария Волкова <size=30>/ ты лучше всех</size>\nИрина Лебедева <size=30>/ спасибо, Ириш</size>\n\n<size=35>Музыка</size>\nТом Уокер <size=30>/ music.example</size>\n\n<size=35>Звуки</size>\nСборка #GameAudioGDC <size=30>/ sonniss.com</size>\n\n<size=35>Шрифт</size>\nBlogger Sans <size=30>/ создал Олег Кравец</size>";
			}
			else
			{
				text.text = "<size=80>CREDITS</size>\n\n<size=35>Made by sole indie developer</size>\nPavel Sokolov\n\n<size=35>Testers group</size>\nOlga Sokolova <size=30>/ love you, mom</size>\nMaria Volkova <size=30>/ you're the best</size>\nIrina Lebedeva <size=30>/ thx, Irishka</size>\n\n<size=35>Music</size>\nTom Walker <size=30>/ music.example</size>\n\n<size=35>Sounds</size>\n#GameAudioGDC bundle <size=30>/ sonniss.com</size>\n\n<size=35>Font family</size>\nBlogger Sans <size=30>/ made by Oleg Kravets</size>";
			}
			break;
		case Word.Credits_close:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Окей, это... Скука смертная";
			}
			else
			{
				text.text = "Okay, that was pretty boring";
			}
			break;
		case Word.Change_language:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Сменить язык";
			}
			else
			{
				text.text = "Change Language";
			}
			break;
		// Unlike the other cases, this one also reads ManagerSettings.isShakingEnabled and names
		// the action a tap would take. With shaking on, it reads Turn Off Shaking; with shaking
		// off, Turn On Shaking. Since Update reruns this, flipping the flag flips the label on the
		// next frame.
		case Word.Turn_on_off_shaking:
			if (ManagerSettings.language == "Russian")
			{
				// The nested check lets the Russian branch handle both shaking states itself. The
				// else-if below covers English with shaking on, and the final else covers English
				// with shaking off.
				if (ManagerSettings.isShakingEnabled)
				{
					text.text = "Выключить тряску";
				}
				else
				{
					text.text = "Включить тряску";
				}
			}
			else if (ManagerSettings.isShakingEnabled)
			{
				text.text = "Turn Off Shaking";
			}
			else
			{
				text.text = "Turn On Shaking";
			}
			break;
		case Word.Show_tutorial:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Пройти обучение";
			}
			else
			{
				text.text = "Show Tutorial";
			}
			break;
		case Word.Edit_character:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Изменить персонажа";
			}
			else
			{
				text.text = "Edit Character";
			}
			break;
		case Word.Continue:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Продолжить";
			}
			else
			{
				text.text = "Continue";
			}
			break;
		// The first line is the slider caption and the smaller <size=24> line under it is a hint.
		// Tutorial_unlocked_everything points players to this same slider.
		case Word.Ads_slider:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "количество раундов до показа рекламы\n<size=24>(уменьшите значение чтобы поддержать разработчика)</size>";
			}
			else
			{
				text.text = "amount of rounds before an ad shows\n<size=24>(decrease to support the developer)</size>";
			}
			break;
		// Only the first line differs by language; the contact line below it is identical in both
		// branches. Tutorial_unlocked_bugs tells players to look for this contact information in
		// the pause menu.
		case Word.Support:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "<size=30>почта поддержки, присылайте баги и предложения</size>\nsupport@devstudio.example";
			}
			else
			{
				text.text = "<size=30>support email, send bugs and feedback</size>\nsupport@devstudio.example";
			}
			break;
		case Word.Quit:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Выйти";
			}
			else
			{
				text.text = "Quit";
			}
			break;
		// The captions from Back_arm to Apply, like Face further down, are short literals with no
		// rich text tags or line breaks.
		case Word.Back_arm:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Задняя рука";
			}
			else
			{
				text.text = "Back Arm";
			}
			break;
		case Word.Front_arm:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Передняя рука";
			}
			else
			{
				text.text = "Front Arm";
			}
			break;
		case Word.Pose:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Поза";
			}
			else
			{
				text.text = "Pose";
			}
			break;
		case Word.Hair:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Прическа";
			}
			else
			{
				text.text = "Hair";
			}
			break;
		case Word.Torso:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Торс";
			}
			else
			{
				text.text = "Torso";
			}
			break;
		case Word.Hands:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Руки";
			}
			else
			{
				text.text = "Hands";
			}
			break;
		case Word.Legs:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Ноги";
			}
			else
			{
				text.text = "Legs";
			}
			break;
		case Word.Feet:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Ступни";
			}
			else
			{
				text.text = "Feet";
			}
			break;
		case Word.Apply:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Применить";
			}
			else
			{
				text.text = "Apply";
			}
			break;
		// Each Tutorial_x entry is followed by Tutorial_x_accept, and the greeting also by
		// Tutorial_greeting_decline; their strings reply to the panel text in the player's voice.
		// The <size=120> title here and in Tutorial_first_soul is the largest size tag in this
		// file.
		case Word.Tutorial_greeting:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "<size=40>Привет, меня зовут Павел Соколов и\nя представляю Вам мою новую игру</size>\n\n<size=120>SoulBough</size>\n\nЭто игра о стрельбе и рэгдоллах,\nпростая физическая песочница с щепоткой экшена\n\nВы хотите пройти короткое обучение, чтобы\nнаучиться в нее играть? <size=40>(нажмите на кнопку сверху или снизу)</size>\n\n<size=35>Также Вы можете пройти обучение позже при помощи меню,\nкоторое Вы найдете в правом верхнем углу экрана</size>";
			}
			else
			{
				text.text = "<size=40>Hello, my name is Pavel Sokolov and\nI'm presenting you my new game</size>\n\n<size=120>SoulBough</size>\n\nThis is a game about shooting and ragdolls, it's a\nsimple physics sandbox with some dynamic action\n\nDo you want to go through a short tutorial to\nlearn how to play? <size=40>(tap one of the buttons around)</size>\n\n<size=35>You may do it later through the pause menu,\nwhich you may find in the top-right corner</size>";
			}
			break;
		case Word.Tutorial_greeting_accept:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Да, пожалуйста";
			}
			else
			{
				text.text = "Yes, please, I want to learn how to";
			}
			break;
		case Word.Tutorial_greeting_decline:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Не, как-нибудь разберусь";
			}
			else
			{
				text.text = "Naaah, I'll figure it out on my own";
			}
			break;
		case Word.Tutorial_shooting:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "<size=80>УПРАВЛЕНИЕ</size>\n\nПерво-наперво, давайте я объясню Вам,\nкак управлять Вашим персонажем, который находится слева\n\nНачнем с самого простого:\nнажмите в любое место на экране\nи Ваш персонаж выстрелит в этом направлении";
			}
			else
			{
				text.text = "<size=80>CONTROLS</size>\n\nFirst things first, let's teach you\nhow to control your character\n\nLet's start with the simplest thing possible,\nsimply tap anywhere on screen and your\ncharacter will shoot at your tap position";
			}
			break;
		// The C# escape \\o/ puts a single backslash on screen, so it shows as \o/.
		case Word.Tutorial_shooting_accept:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Мой палец теперь оружие? Слава орудиям!  \\o/";
			}
			else
			{
				text.text = "My finger is a weapon now? Praise the gun!  \\o/";
			}
			break;
		case Word.Tutorial_jumping:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Видите эти стрелки внизу экрана по бокам?\n\nПри помощи них Ваш персонаж может прыгнуть вбок\n<  чтобы прыгнуть влево  или  чтобы прыгнуть вправо  >\n\nНажмите одну из них";
			}
			else
			{
				text.text = "Now, see these arrows at the bottom of the screen?\n\nThey will make your character jump\n<to the left  or to the right  >\n\nJust tap one of them";
			}
			break;
		case Word.Tutorial_jumping_accept:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "О, да! Время шоу!";
			}
			else
			{
				text.text = "Hell yeah! It's time for some real action!";
			}
			break;
		case Word.Tutorial_slowmotion:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Отлично. Выглядит многообещающе\nВы настоящий герой боевиков\n\nВо время такого прыжка время замедляется,\nно при этом Вы все равно можете\nстрелять так быстро, как захотите,\nвсе в Ваших руках (немного юмора)\n\nСразу же начинайте стрелять, как\nтолько Вы нажмете кнопку снизу";
			}
			else
			{
				text.text = "Good job. That's pretty badass\nYou're a real action hero now\n\nWhen you jump like that, the time around\nwill slowdown, however, you still may\nshoot as fast as you want, it all\ndepends on how fast you tap\n\nStart shooting immediately\nas you tap the button below";
			}
			break;
		case Word.Tutorial_slowmotion_accept:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Хорошо, я покажу как это делается";
			}
			else
			{
				text.text = "Alright, I'll show you how it's done";
			}
			break;
		// The <size=40> note at the end warns that picking a new goal costs the collected souls.
		// That rule lives only in this wording.
		case Word.Tutorial_goal:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "<size=80>КРИСТАЛЛЫ ДУШ</size>\n\nТак, теперь один важный момент\n\nПосмотрите на левый верхний угол экрана\nВидите цифру возле иконки кристалла?\nЭто количество душ, которое Вы собрали\n\nСледующая цифра рядом - это Ваша цель:\nкак только Вы соберете нужное количество душ, Вы\nразблокируете новый игровой контент\n\n<size=40>(Вы можете выбрать новую цель, нажав на стрелки возле цифр,\nно в этом случае Вы потеряете свои души)</size>";
			}
			else
			{
				text.text = "<size=80>SOUL GEMS</size>\n\nOkay, now to the important part\n\nLook at the top-left corner of the screen\nSee the number next to the gem icon?\nThat's the amount of souls you've collected\n\nThe second number next to it is your goal,\nonce you collect the needed amount, you'll\nunlock some new game content to play with\n\n<size=40>(you may choose a new goal if you tap arrows icon nearby,\nbut you'll lose your souls)</size>";
			}
			break;
		case Word.Tutorial_goal_accept:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Ага, понятно, а как собирать души?";
			}
			else
			{
				text.text = "Right, but how do I collect souls?";
			}
			break;
		// The English and Russian branches are separate literals with different line breaks and
		// phrasing. A change in one language has to be made in the other by hand, because nothing
		// checks that they match.
		case Word.Tutorial_souls_collection:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Чтобы получить душу, Вам необходимо\nразобраться с Вашим оппонентом справа\n\nВидите его красный кристалл?\nОн каждый раз находится в разных частях тела\n<size=40>(однако, он может быть не виден из-за того, что расположен в правой руке или ноге оппонента)</size>\n\n<size=80>Кристалл душ - Ваша основная цель</size>\n\nРазбейте часть тела с кристаллом душ\nи Вы поглотите высвобожденную душу\n\n<size=35>Ваш оппонент теперь активен, удачи и получайте удовольствие от игры!</size>";
			}
			else
			{
				text.text = "To obtain a new soul, you should deal\nwith a doll at right, your opponent\n\nCan you see its red soul gem?\nIt always appears in a random body part\n<size=40>(if you can't see it, then it might be in the limb behind)</size>\n\n<size=80>This is your goal</size>\n\nDestroy the limb, that has the soul gem\nand free the soul it contains to absorb it\n\n<size=35>Your opponent will react this time, good luck and have fun!</size>";
			}
			break;
		case Word.Tutorial_souls_collection_accept:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Ясно! Ну что же, время пришло!";
			}
			else
			{
				text.text = "I see, the time has come!";
			}
			break;
		case Word.Tutorial_first_soul:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "<size=120>Поздравляю!</size>\n\nВы только что поглотили свою первую душу\n\nПродолжайте в том же духе и Вы очень скоро\nразблокируете что-то новенькое!";
			}
			else
			{
				text.text = "<size=120>Congratulations!</size>\n\nYou just have collected your very first soul\n\nKeep doing that and you'll unlock\nsomething new in no time!";
			}
			break;
		case Word.Tutorial_first_soul_accept:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Обязательно!";
			}
			else
			{
				text.text = "Will do!";
			}
			break;
		// This text tells players that the on-screen joystick can be switched off in the pause
		// menu, which is the setting captioned by Use_joystick.
		case Word.Tutorial_flying:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "<size=80>ПОЛЕТ</size>\n\nКогда Ваш персонаж теряет оружие, он переключается в режим рукопашного боя\n\nЧтобы контроллировать Вашего персонажа в этом режиме — используйте экранный\nджойстик, который будет появляться при удержании пальца на экране, но Вы также\nможете отключить экранный джойстик в меню паузы и таскать Вашего персонажа\nпо экрану пальцем, чтобы сделать это, Вам необходимо удерживать палец на\nВашем персонаже и водить им по экрану\n\nВы также можете переключиться в этот режим вручную,\nнажав на Вашего персонажа в любое время\n\nЛишь убедитесь, что скорость Вашего персонажа велика или оставшейся его части\nтела велика, иначе Вы не сможете нанести урон Вашему оппоненту\n\n<size=40>И не забывайте, что Ваши оппоненты могут\nделать все то же, что и Вы\n</size>";
			}
			else
			{
				text.text = "<size=80>FLYING</size>\n\nWhen your character loses its last weapon, it switches to the melee battle mode\n\nTo control your character in this mode, you have to use the on-screen joystick,\nthat appears when you touch the screen, but you also may disable the on-screen\njoystick in the pause menu and then drag your character manually by finger,\nto do so, you have to hold your finger over your character and then drag it\n\nYou can also drop weapons and switch to melee battle mode manually\nat any time, by tapping at your character\n\nMake sure that your character has enough speed or\nelse you won't be able to damage your opponent\n\n<size=40>Just don't forget, that your opponents are\nable to do the same things that you do\n</size>";
			}
			break;
		case Word.Tutorial_flying_accept:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Я знаю Доск Фу";
			}
			else
			{
				text.text = "I know Wood Fu";
			}
			break;
		// Describes losing one soul when the player's gem breaks. The text is fixed and doesn't
		// read the setting captioned by Difficulty, which describes the loss as adjustable.
		case Word.Tutorial_losing:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "<size=80>ПРОИГРЫШ</size>\n\nВаш оппонент только что разбил кристалл душ Вашего персонажа,\nэто значит, что Вы только что потеряли одну из заработанных Вами душ\n\n<size=40>Не стоит переживать: зарабатывать души в этой игре очень просто</size>";
			}
			else
			{
				text.text = "<size=80>LOSING</size>\n\nYour opponent just broke your soul gem, what a pity,\nthat means, that you just lost one of the souls you had\n\n<size=40>But hey, collecting souls is easy</size>";
			}
			break;
		case Word.Tutorial_losing_accept:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Моя месть будет страшна";
			}
			else
			{
				text.text = "It's revenge time";
			}
			break;
		// Quotes the pause-menu entry in the same words as the Edit_character captions, Edit
		// Character and Изменить персонажа, so renaming that label means editing this text too.
		case Word.Tutorial_unlocks:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "<size=80>РАЗБЛОКИРОВАНИЕ</size>\n\nИтак, Вы получили достаточно душ и\nзаработали себе новый предмет\n\nТеперь Вы можете воспользоваться меню в\nправом верхнем углу экрана и\nвыбрать <Изменить персонажа>, при помощи этого меню\nВы сможете экипировать Вашего персонажа,\nдать ему новое оружие,\nвыбрать позу или одежду\n\nТакже Вы можете открывать новых врагов\nили новые арены для поединков";
			}
			else
			{
				text.text = "<size=80>UNLOCKS</size>\n\nI see that you've collected enough souls and\njust got yourself a new thing to play with\n\nNow you can go to the pause menu in the\ntop-right corner of the screen and then\nselect <Edit Character>, by using that\nspecial menu you may customize\nyour character and apply new\nweapons, poses or skins to it\n\nYou also may unlock new\nenemies and arenas";
			}
			break;
		case Word.Tutorial_unlocks_accept:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Здорово, сейчас попробую";
			}
			else
			{
				text.text = "That's neat, I'll check it out";
			}
			break;
		// Points players to the Ads_slider setting. The slider caption says decreasing it supports
		// the developer, which matches this text's request to make ads appear more often.
		case Word.Tutorial_unlocked_everything:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "<size=80>БУДУЩИЙ КОНТЕНТ</size>\n\nОго, Вы только что разблокировали все, что\nя успел подготовить для игры на данный момент\n\nЯ все еще работаю над игрой и собираюсь добавлять\nновый игровой контент на регулярной основе, но\nне только это: также возможны и новые игровые элементы\n\n<size=35>Вы можете поддержать меня просмотром рекламы в игре\nили перейти по рекламе для ознакомления с ее товарами\n\nКроме этого Вы можете увеличить частоту появления рекламы\nв меню паузы, используя специальный для этого ползунок\n\nЕсли я увижу поддержку игроков и большой интерес к проекту,\nя сделаю разработку этой игры моим приоритетом\nи буду посвещать ей больше времени\n</size>";
			}
			else
			{
				text.text = "<size=80>UPCOMING CONTENT</size>\n\nWow, it looks like you just have unlocked every single\nthing that I was able to add to the game for now\n\nI still work on the game and I will be adding new\nthings for you to play with regularly, but not\nonly that, new features are also possible\n\n<size=35>You may support me by watching more ads in the game\nor even opening them and checking the related products\n\nYou also may use the slider in the pause menu to make\nads to appear more often than they usually do\n\nIf I'll see enough of the players' support, then\nthis game development will be my main priority\nand then I will be working on it on daily basis\n</size>";
			}
			break;
		case Word.Tutorial_unlocked_everything_accept:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Ну, блин!";
			}
			else
			{
				text.text = "Aw, man!";
			}
			break;
		case Word.Tutorial_unlocked_bugs:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "<size=80>БЛАГОДАРНОСТЬ</size>\n\nМой дорогой игрок\n\nЯ просто хотел поблагодарить Вас за то,\nчто Вы играете в мою игру, надеюсь она Вам нравится\n\n<size=40>Кстати, если Вы заметите какие-то ошибки или у Вас есть предложения,\nто Вы можете связаться со мной, используя мои контактные данные\nв меню паузы, заранее большое Вам спасибо!\n</size>";
			}
			else
			{
				text.text = "<size=80>A THANK YOU</size>\n\nMy dear player\n\nI just wanted to take a moment and thank you\nfor playing my game, I hope you're having fun\n\n<size=40> Btw, if you'll notice something weird or if you have some suggestions,\nthen, please, feel free to contact me by using any of the available\ninformation in the pause menu, thanks a lot in advance!\n</size>";
			}
			break;
		case Word.Tutorial_unlocked_bugs_accept:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Хорошо!";
			}
			else
			{
				text.text = "Okay!";
			}
			break;
		case Word.Face:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Лицо";
			}
			else
			{
				text.text = "Face";
			}
			break;
		// The \n breaks split this caption over four lines, the last two in the smaller <size=25>
		// text.
		case Word.Watch_video_ad:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Посмотреть\nрекламный ролик\n<size=25>чтобы открыть предмет и\nподдержать разработчика</size>";
			}
			else
			{
				text.text = "Watch Video\nAdvertisement\n<size=25>to unlock new item and\nsupport the game developer</size>";
			}
			break;
		// Both slider captions put the setting name on the first line and a parenthesised hint on
		// the second. Slider_health's hint states that the value only applies from the next round.
		case Word.Slider_bounce:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "прыгучесть персонажей\n(уменьшите для более спокойной игры)";
			}
			else
			{
				text.text = "characters bounciness\n(decrease to have a little more calm game)";
			}
			break;
		case Word.Slider_health:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "количество жизней частей тел\n(будет применено к следующему раунду)";
			}
			else
			{
				text.text = "characters limbs health points\n(will be applied in next round)";
			}
			break;
		// The Russian caption calls this mode flying and the English one melee combat, matching
		// the two names Tutorial_flying uses for the same mode.
		case Word.Use_joystick:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Использовать джойстик\nдля полета";
			}
			else
			{
				text.text = "Use joystick for\nmelee combat";
			}
			break;
		case Word.Sounds_option:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Звуки";
			}
			else
			{
				text.text = "Sounds";
			}
			break;
		case Word.Music_option:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Музыка";
			}
			else
			{
				text.text = "Music";
			}
			break;
		case Word.Name_label:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "Введите здесь имя Вашего персонажа";
			}
			else
			{
				text.text = "Enter your character name here";
			}
			break;
		// The parenthesised second line defines difficulty as the number of souls lost on defeat.
		case Word.Difficulty:
			if (ManagerSettings.language == "Russian")
			{
				text.text = "сложность\n(количество душ, теряемых при поражении)";
			}
			else
			{
				text.text = "difficulty\n(the amount of souls you'll lose on defeat)";
			}
			break;
		}
	}
}
