interface ITutorialController {
   void MoveIntoSafeArea();

   // Intro Tutorial Events
   void AnimateDisplayIntroTutorial(float delay);

   // Edit Shop Tutorial
   bool HasBoughtAShop {get;}
   bool AllowShopEditing {get;}
   void OnEditingShop();

   // Buy Shop Tutorial
   void OnBuyShop();

   // Start Day Tutorial
   void OnStartingDay();

   // Accelrate Day Tutorial
   void OnAcceleratingDay(int daySpeed);

   // End Day Tutorial
   void OnEndingDay();

   // End Game Tutorial
   void OnEndingGame();
}
